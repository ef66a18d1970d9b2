namespace IXRIRIA.MATRIX6.Core.Util.Secure
{
    public enum KEY_SIZE {
        /// <summary>
        /// Values are key lengths in bytes: 128/8 = 16, 256/8 = 32.
        /// </summary>
        AES128 = 128/8,
        AES256 = 256/8
    }

    /// <summary>
    /// Crypto 알고리즘 종류
    /// </summary>
    public enum CRYPTO_ALG
    {
        /// <summary>
        /// These numbers are algorithm codes, not key sizes; the byte count comes from KEY_SIZE.
        /// </summary>
        NONE_ALG    = 0, // cryptogram 하지 않음
        AES128      = 1, // AES 128
        AES256      = 2  // AES 256
    }

    /// <summary>
    /// Hash 알고리즘 종류
    /// </summary>
    public enum HASH_ALG
    {
        /// <summary>
        /// Zero means no hash.
        /// </summary>
        NONE_ALG = 0, // hash 하지 않음
        MD5      = 1, // MD5
        SHA256   = 2, // SHA-256
        SHA384   = 3, // SHA-384
        SHA512   = 4  // SHA-512
    };
}
