using System;

namespace IXRIRIA.ZENRELIO.Core.Common
{
    public static class StringExtension
    {
        /// <summary>
        /// Equals, ignoring case, in the invariant culture (two nulls are equal).
        /// </summary>
        public static bool EqualsCIC(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
