using QueryBuilder.Diagram.Core;

namespace IxriRia.Meta.Biz
{
    public static class Utils
    {
        /// <summary>The longest prefix that fits a repository column of maxLength bytes (the query builder's rule).</summary>
        /// <summary>A value handed to another process on its command line, SEED-encrypted as the core library does.</summary>
        public static string Encrypt(string text)
        {
            return IXRIRIA.ZENRELIO.Core.Data.MTXEncoder.Encrypt(IXRIRIA.ZENRELIO.Core.Data.enEncodeType.encSEED, text);
        }

        public static string getByteString(string input, int maxLength)
        {
            return new QueryHelper((string)null).getByteString(input, maxLength);
        }
    }
}
