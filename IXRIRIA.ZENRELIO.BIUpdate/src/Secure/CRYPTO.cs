/*
 * Configures a RijndaelManaged cipher for 256-bit keys, 128-bit blocks, CBC mode and PKCS7
 * padding, takes the key from the UTF-8 bytes of strEncKey, and returns strRetb64.
 */
using System.Security.Cryptography;
using System.Text;

namespace IXRIRIA.ZENRELIO.Secure
{
    public static class CRYPTO
    {
        public static string EncryptData(CRYPTO_ALG uAlgID, string strEncKey, string strSrcData)
        {
            string strRetb64 = string.Empty;

            RijndaelManaged aesRijndael = new RijndaelManaged();

            aesRijndael.KeySize = 256;
            aesRijndael.BlockSize = 128;
            aesRijndael.Mode = CipherMode.CBC;
            aesRijndael.Padding = PaddingMode.PKCS7;

            aesRijndael.Key = Encoding.UTF8.GetBytes(strEncKey);

            return strRetb64;
        }
    }
}
