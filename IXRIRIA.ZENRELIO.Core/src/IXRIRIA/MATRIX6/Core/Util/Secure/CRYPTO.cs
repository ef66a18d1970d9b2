/*
 * Produces AES key material from random bytes and uses it to encrypt and decrypt UTF-8 text as
 * Base64 in CBC mode with PKCS7 padding. GenerateKeyAndIV draws 512 random bytes, hashes them with
 * SHA-512 and slices the 64-byte digest into a key and an IV. The key and IV are then passed
 * unchanged to EncryptData, and later to DecryptData, with the same algorithm choice. Every method
 * swallows its exceptions, so a failure shows up only as null outputs or an empty string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace IXRIRIA.MATRIX6.Core.Util.Secure
{
    public static class CRYPTO
    {
        /// <summary>
        /// Returns the 64-byte SHA-512 digest of 512 fresh random bytes, or null if any step
        /// throws.
        /// </summary>
        private static byte[] GenerateRandom()
        {
            byte[] _hashByte = null;
            byte[] _rnd = null;
            string _hashString = string.Empty;

            try
            {
                SHA512 sha512 = null;

                using(RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                {
                    _rnd = new byte[512];
                    rng.GetBytes(_rnd);
                }

                sha512 = SHA512Managed.Create();
                _hashByte = sha512.ComputeHash(_rnd);
                _hashString = Convert.ToBase64String(_hashByte);
            }
            catch(Exception)
            {

            }

            return _hashByte;
        }


        /// <summary>
        /// Generate encryption Key and IV (Initialize Vector)
        /// </summary>
        /// <param name="uAlgID">CRYPTO_ALG</param>
        /// <param name="bdEncKey">out Encryption key</param>
        /// <param name="bdIV">out Initalize Vector</param>
        public static void GenerateKeyAndIV(CRYPTO_ALG uAlgID, out byte[] bdEncKey, out byte[] bdIV)
        {
            bdEncKey = null;
            bdIV = null;

            try
            {
                byte[] _hashByte = CRYPTO.GenerateRandom();

                // AES128 takes key bytes 0–15 and IV bytes 16–31 of the digest. AES256 takes key
                // bytes 0–31 and IV bytes 32–63, which uses all 64 bytes. Any other algorithm
                // leaves both outputs null.
                switch(uAlgID)
                {
                    case CRYPTO_ALG.AES128:
                        bdEncKey = new byte[16];
                        bdIV = new byte[16];

                        Array.Copy(_hashByte, 0, bdEncKey, 0, bdEncKey.Length);
                        Array.Copy(_hashByte, 16, bdIV, 0, bdIV.Length);
                        break;

                    case CRYPTO_ALG.AES256:
                        bdEncKey = new byte[32];
                        // The IV is 32 bytes here because EncryptData and DecryptData set
                        // BlockSize to 256 for AES256, and the IV length must equal the block
                        // size.
                        bdIV = new byte[32];

                        Array.Copy(_hashByte, 0, bdEncKey, 0, bdEncKey.Length);
                        Array.Copy(_hashByte, 32, bdIV, 0, bdIV.Length);
                        break;
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Data Encrypt (AES128 / AES256)
        /// </summary>
        /// <param name="uAlgID">CRYPTO_ALG</param>
        /// <param name="bdEncKey">Encryption key</param>
        /// <param name="bdIV">Initalize Vector</param>
        /// <param name="strData">Source Data</param>
        /// <returns></returns>
        public static string EncryptData(CRYPTO_ALG uAlgID, byte[] bdEncKey, byte[] bdIV, string strData)
        {
            string strEncData = "";

            RijndaelManaged aesEnc = new RijndaelManaged();
            aesEnc.Mode = CipherMode.CBC;
            aesEnc.Padding = PaddingMode.PKCS7;

            // Key size and block size are both set per algorithm. The key and IV passed in must
            // match them (16 and 16 bytes, or 32 and 32 bytes), or the setters throw and the
            // method returns an empty string.
            switch(uAlgID)
            {
                case CRYPTO_ALG.AES128:
                    aesEnc.KeySize = 128;
                    aesEnc.BlockSize = 128;
                    break;

                case CRYPTO_ALG.AES256:
                    aesEnc.KeySize = 256;
                    aesEnc.BlockSize = 256;
                    break;
            }

            try
            {
                aesEnc.Key = bdEncKey;
                aesEnc.IV = bdIV;

                ICryptoTransform encryptor = aesEnc.CreateEncryptor();

                byte[] plain = System.Text.Encoding.UTF8.GetBytes(strData);
                // Example: "abc" is 3 UTF-8 bytes, which PKCS7 pads to one 16-byte block under
                // AES128 (24 Base64 characters) or to one 32-byte block under AES256 (44
                // characters).
                byte[] encry = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                strEncData = Convert.ToBase64String(encry);
            }
            catch(Exception)
            {
            }

            return strEncData;
        }

        /// <summary>
        /// Data Decrypt (AES128 / AES256)
        /// </summary>
        /// <param name="uAlgID">CRYPTO_ALG</param>
        /// <param name="bdEncKey">Encryption key</param>
        /// <param name="bdIV">Initalize Vector</param>
        /// <param name="strEncData">Encrypt Data</param>
        /// <returns></returns>
        public static string DecryptData(CRYPTO_ALG uAlgID, byte[] bdEncKey, byte[] bdIV, string strEncData)
        {
            // Returns an empty string on bad Base64, a wrong key or IV, or bad padding. Callers
            // cannot tell any of these apart from a plaintext that really was empty.
            string strDecData = "";

            RijndaelManaged aesDecry = new RijndaelManaged();
            aesDecry.Mode = CipherMode.CBC;
            aesDecry.Padding = PaddingMode.PKCS7;

            switch(uAlgID)
            {
                case CRYPTO_ALG.AES128:
                    aesDecry.KeySize = 128;
                    aesDecry.BlockSize = 128;
                    break;

                case CRYPTO_ALG.AES256:
                    aesDecry.KeySize = 256;
                    aesDecry.BlockSize = 256;
                    break;
            }

            try
            {
                aesDecry.Key = bdEncKey;
                aesDecry.IV = bdIV;

                ICryptoTransform decryptor = aesDecry.CreateDecryptor();

                byte[] encry = Convert.FromBase64String(strEncData);
                byte[] plain = decryptor.TransformFinalBlock(encry, 0, encry.Length);
                strDecData = System.Text.Encoding.UTF8.GetString(plain);
            }
            catch(Exception)
            {
                
            }

            return strDecData;
        }

    }
}
