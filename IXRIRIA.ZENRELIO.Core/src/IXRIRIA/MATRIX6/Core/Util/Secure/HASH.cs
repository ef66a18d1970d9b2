/*
 * Computes an MD5 or SHA-2 digest and returns it Base64-encoded, either of a file's bytes or of a
 * string's UTF-8 bytes. Both methods choose the algorithm with the same switch and differ only in
 * where the input bytes come from.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace IXRIRIA.MATRIX6.Core.Util.Secure
{
    public static class HASH
    {
        /// <summary>
        /// HASH File
        /// </summary>
        /// <param name="uAlgID">HASH_ALG</param>
        /// <param name="strSrcFilePath">source file path</param>
        /// <returns></returns>
        public static string HashFile(HASH_ALG uAlgID, string strSrcFilePath)
        {
            string strHashData = string.Empty;

            byte[] bSrcData = null;
            byte[] bHashData = null;

            try
            {
                // A missing file returns an empty string rather than a hash.
                if(File.Exists(strSrcFilePath) == false) return strHashData;

                FileStream fs = File.Open(strSrcFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                long nSize = fs.Length;
                BinaryReader br = new BinaryReader(fs);

                // The whole file is read into one array in memory before any hashing starts.
                bSrcData = br.ReadBytes((Int32)nSize);

                fs.Close();
            }
            catch(Exception)
            {
            }

            switch(uAlgID)
            {
                case HASH_ALG.MD5:
                    MD5 MD5 = MD5.Create();
                    bHashData = MD5.ComputeHash(bSrcData);
                    break;

                case HASH_ALG.SHA256:
                    SHA256 SHA256 = SHA256.Create();
                    bHashData = SHA256.ComputeHash(bSrcData);
                    break;
                case HASH_ALG.SHA384:
                    SHA384 SHA384 = SHA384.Create();
                    bHashData = SHA384.ComputeHash(bSrcData);
                    break;
                case HASH_ALG.SHA512:
                    var sha512 = SHA512.Create();
                    bHashData = sha512.ComputeHash(bSrcData);
                    break;
            }

            // The output length depends only on the algorithm: 16, 32, 48 or 64 digest bytes give
            // 24, 44, 64 or 88 Base64 characters.
            strHashData = Convert.ToBase64String(bHashData);
            return strHashData;
        }

        /// <summary>
        /// HASH Data
        /// </summary>
        /// <param name="uAlgID">HASH_ALG</param>
        /// <param name="strSrcData">source text(html)</param>
        /// <returns></returns>
        public static string HashData(HASH_ALG uAlgID, string strSrcData)
        {
            string strHashData = string.Empty;
            byte[] hashBytes = null;

            // The text is hashed as UTF-8. The same string therefore gives the same digest as
            // HashFile on a UTF-8 file without a byte-order mark that holds exactly that text. An
            // empty string still gives a full-length digest.
            switch(uAlgID)
            {
                case HASH_ALG.MD5:
                    MD5 MD5 = MD5.Create();
                    hashBytes = MD5.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;

                case HASH_ALG.SHA256:
                    SHA256 SHA256 = SHA256.Create();
                    hashBytes = SHA256.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;

                case HASH_ALG.SHA384:
                    SHA384 SHA384 = SHA384.Create();
                    hashBytes = SHA384.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
                case HASH_ALG.SHA512:
                    SHA512 SHA512 = SHA512.Create();
                    hashBytes = SHA512.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
            }

            strHashData = Convert.ToBase64String(hashBytes);

            return strHashData;
        }
    }
}
