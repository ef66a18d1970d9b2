using System.Security.Cryptography;

namespace IXRIRIA.ZENRELIO.Secure
{
    /// <summary>
    /// 暗号化アルゴリズム
    /// </summary>
    public enum CRYPTO_ALG : int
    {
        /// <summary>AES256</summary>
        AES256 = 1,
    }
}
