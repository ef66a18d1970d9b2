using System;
using System.Linq;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public class StringUtil
    {
        /// <summary>
        /// 가장 일치하는 패턴의 첫글자의 offset 반환 
        /// </summary>
        /// <param name="src"></param>
        /// <param name="cmp"></param>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        public static int IndexOf(string src, string cmp, int startIndex)
        {
            if (string.IsNullOrEmpty(src))
                return -1;

            // An empty cmp matches at startIndex at once; a null cmp throws.
            for (int offset = startIndex; offset <= src.Length - cmp.Length; offset++)
            {
                //패턴의 첫 글자로부터 오프셋 이동 하면서 검사
                int i = 0;
                for (i = 0; i < cmp.Length; i++)
                {
                    if (src[offset + i] != cmp[i])
                    {
                        break;
                    }
                }
                // i reaches cmp.Length only when the inner loop ran without a mismatch.
                if (i == cmp.Length)
                    return offset;//성공
            }
            return -1;//실패
        }
        

        /// <summary>
        /// src의 시작문자열이 match와 일치하는지 비교
        /// </summary>
        /// <param name="src"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public static bool StartWith(string src, string match)
        {
            // An empty or null match returns false, unlike string.StartsWith, which returns true
            // for an empty prefix.
            if (string.IsNullOrEmpty(src) || string.IsNullOrEmpty(match))  return false;            
            if(src.Length < match.Length) return false;            
            // Equals here is ordinal and case-sensitive.
            return src.Substring(0, match.Length).Equals(match); 
        }

        /// <summary>
        /// src의 끝의 문자열이 match와 일치하는지 비교
        /// </summary>
        /// <param name="src"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public static bool EndWith(string src, string match)
        {
            if (string.IsNullOrEmpty(src) || string.IsNullOrEmpty(match)) return false;
            if (src.Length < match.Length) return false;
            return src.Substring(src.Length - match.Length, match.Length).Equals(match);
        }

        /// <summary>
        /// match가 from~to 범위에 속하는지 비교
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public static bool BetWeen(string from, string to, string match)
        {
            // The range is inclusive and uses culture-sensitive CompareTo, e.g.
            // BetWeen("A","C","B") is true.
            return from.CompareTo(match) <= 0 && to.CompareTo(match) >= 0;
        }


 
    }
}
