using System.Security.Cryptography;

namespace IXRIRIA.ZENRELIO.Secure
{
    /// <summary>
    /// ハッシュ化アルゴリズム（SHA1はセキュリティ危弱のため禁止）
    /// </summary>
    public enum HASH_ALG : int
    {
        /// <summary>MD5</summary>
        MD5 = 1,
        /// <summary>SHA256</summary>
        SHA256 = 2,
        /// <summary>SHA384</summary>
        SHA384 = 3,
        /// <summary>SHA512</summary>
        SHA512 = 4,
    }
}
