/*
 * Hashes either a file's bytes or a string's UTF-8 bytes with MD5 or one of three SHA-2 sizes
 * chosen by HASH_ALG, and returns the digest as an uppercase hex string. Both public methods share
 * the same algorithm switch and the same hex formatting loop. They differ only in where the input
 * bytes come from. HashFile loads the whole file into memory first, and it reports read failures
 * in a message box instead of throwing.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;

namespace IXRIRIA.ZENRELIO.Secure
{
    /// <summary>
    /// MD5 is numbered 0, so an uninitialised or default HASH_ALG value selects MD5.
    /// </summary>
    public enum HASH_ALG
    {
        MD5 = 0,
        SHA256,
        SHA384,
        SHA512
    }

    public static class HASH
    {
        /// <summary>
        /// 파일 내용을 지정한 해시 알고리즘으로 해시한 HEX 문자열을 반환한다.
        /// </summary>
        /// <param name="uAlgID">사용할 해시 알고리즘</param>
        /// <param name="strSrcFilePath">파일 경로</param>
        /// <returns>Hash HEX 문자열 (Uppercase)</returns>
        public static string HashFile(HASH_ALG uAlgID, String strSrcFilePath)
        {
            String       strHashData = String.Empty;
            byte[]       bytesDATA   = null;
            Byte[]       bytesHash   = null;
            StringBuilder strbData   = new StringBuilder();

            try
            {
                // A missing file returns the empty string without hashing, which is the same
                // result a read failure gives.
                if (!File.Exists(strSrcFilePath)) return strHashData;

                //파일읽어 처리
                FileStream fs = File.Open(strSrcFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                long fileSize = fs.Length;
                BinaryReader br = new BinaryReader(fs);
                // The whole file goes into a single array sized by the stream length at open time,
                // so memory use grows with the file size.
                bytesDATA = br.ReadBytes((int)fileSize);
                fs.Close();
            }
            catch (Exception ex)
            {
                // Read errors are shown in a message box, not thrown, and an empty string is
                // returned.
                MessageBox.Show(ex.Message);
                return strHashData;
            }

            // Digest sizes differ by algorithm: MD5 gives 16 bytes (32 hex characters), SHA256
            // gives 32 (64), SHA384 gives 48 (96) and SHA512 gives 64 (128).
            switch (uAlgID)
            {
                case HASH_ALG.MD5:
                    MD5 md5 = MD5.Create();
                    bytesHash = md5.ComputeHash(bytesDATA);
                    break;
                case HASH_ALG.SHA256:
                    SHA256 sha256 = SHA256.Create();
                    bytesHash = sha256.ComputeHash(bytesDATA);
                    break;
                case HASH_ALG.SHA384:
                    SHA384 sha384 = SHA384.Create();
                    bytesHash = sha384.ComputeHash(bytesDATA);
                    break;
                case HASH_ALG.SHA512:
                    SHA512 sha512 = SHA512.Create();
                    bytesHash = sha512.ComputeHash(bytesDATA);
                    break;
            }

            if (bytesHash.Length != 0)
            {
                for (int nCnt = 0; nCnt < bytesHash.Length; nCnt++)
                {
                    // X2 writes each byte as exactly two uppercase hex digits with a leading zero.
                    // For example, 0x0A becomes "0A", so the output is always twice the digest
                    // length.
                    strbData.Append(bytesHash[nCnt].ToString("X2"));
                }
            }

            strHashData = strbData.ToString();

            return strHashData;
        }

        /// <summary>
        /// 문자열을 지정한 해시 알고리즘으로 해시한 HEX 문자열을 반환한다.
        /// </summary>
        /// <param name="uAlgID">사용할 해시 알고리즘</param>
        /// <param name="strSrcData">변환 문자열</param>
        /// <returns>Hash HEX 문자열 (Uppercase)</returns>
        public static String HashData(HASH_ALG uAlgID, String strSrcData)
        {
            String strHashData = String.Empty;
            byte[] bytesHash = null;

            StringBuilder strbData = new StringBuilder();

            switch (uAlgID)
            {
                case HASH_ALG.MD5:
                    MD5 md5 = MD5.Create();
                    // UTF8.GetBytes emits no byte order mark, so this hash equals HashFile's hash
                    // of a file holding the same text as UTF-8 without a BOM.
                    bytesHash = md5.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
                case HASH_ALG.SHA256:
                    SHA256 sha256 = SHA256.Create();
                    bytesHash = sha256.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
                case HASH_ALG.SHA384:
                    SHA384 sha384 = SHA384.Create();
                    bytesHash = sha384.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
                case HASH_ALG.SHA512:
                    SHA512 sha512 = SHA512.Create();
                    bytesHash = sha512.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
            }

            if (bytesHash.Length != 0)
            {
                for (int nCnt = 0; nCnt < bytesHash.Length; nCnt++)
                {
                    strbData.Append(bytesHash[nCnt].ToString("X2"));
                }
            }

            strHashData = strbData.ToString();

            return strHashData;
        }
    }
}
