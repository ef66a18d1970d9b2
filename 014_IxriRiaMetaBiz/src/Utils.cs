using QueryBuilder.Diagram.Core;

namespace IxriRia.Meta.Biz
{
    public static class Utils
    {
        /// <summary>The longest prefix that fits a repository column of maxLength bytes (the query builder's rule).</summary>
        public static string getByteString(string input, int maxLength)
        {
            return new QueryHelper((string)null).getByteString(input, maxLength);
        }
    }
}
