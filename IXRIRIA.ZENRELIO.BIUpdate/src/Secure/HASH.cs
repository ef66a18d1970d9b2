/*
 * Computes MD5, SHA-256, SHA-384 or SHA-512 digests of a file's contents or of a string's UTF-8
 * bytes, and returns them as uppercase hexadecimal text, two characters per byte.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace IXRIRIA.ZENRELIO.Secure
{
    public static class HASH
    {
        public static string HashFile(HASH_ALG uAlgID, string strSrcFilePath)
        {
            string strRetb64 = string.Empty;
            Byte[] srcBin = null;
            Byte[] hashbin = null;
            StringBuilder strBuild = new StringBuilder();

            try
            {
                // A missing file returns an empty string without showing a message.
                if (!File.Exists(strSrcFilePath))
                    return strRetb64;

                // FileShare.Read lets other readers keep the file open; the whole file is read
                // into memory in one call.
                FileStream fs = File.Open(strSrcFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                Int64 fileLength = fs.Length;
                BinaryReader br = new BinaryReader(fs);
                srcBin = br.ReadBytes((int)fileLength);

                fs.Close();
            }
            catch(Exception e)
            {
                // A read error is reported in a message box and an empty string is returned.
                System.Windows.Forms.MessageBox.Show(e.Message);
                return strRetb64;
            }
            

            // Only these four cases assign hashbin.
            switch(uAlgID)
            {
                case HASH_ALG.MD5:
                    MD5 md5Hasher = MD5.Create();
                    hashbin = md5Hasher.ComputeHash(srcBin);
                    break;
                case HASH_ALG.SHA256:
                    SHA256 sha256Hasher = SHA256.Create();
                    hashbin = sha256Hasher.ComputeHash(srcBin);
                    break;
                case HASH_ALG.SHA384:
                    SHA384 sha384Hasher = SHA384.Create();
                    hashbin = sha384Hasher.ComputeHash(srcBin);
                    break;
                case HASH_ALG.SHA512:
                    SHA512 sha512Hasher = SHA512.Create();
                    hashbin = sha512Hasher.ComputeHash(srcBin);
                    break;
            }

            // Each byte becomes two uppercase hex digits, so MD5 (16 bytes) gives 32 characters,
            // SHA-256 gives 64, SHA-384 96 and SHA-512 128; byte 0x0A appends 0A.
            if(hashbin.Length != 0)
            {
                for (int i = 0; i < hashbin.Length; i++)
                {
                    strBuild.Append(hashbin[i].ToString("X2"));
                }
            }

            strRetb64 = strBuild.ToString();
            return strRetb64;
        }

        /// <summary>
        /// Hashes the UTF-8 encoding of strSrcData, with the same algorithm choice and hex output
        /// as HashFile. Because the encoding is fixed, the same text gives the same result on any
        /// machine.
        /// </summary>
        public static string HashData(HASH_ALG uAlgID, string strSrcData)
        {
            string strRetb64 = string.Empty;
            Byte[] hashbin = null;
            StringBuilder strBuild = new StringBuilder();
            switch(uAlgID)
            {
                case HASH_ALG.MD5:
                    MD5 md5Hasher = MD5.Create();
                    hashbin = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
                case HASH_ALG.SHA256:
                    SHA256 sha256Hasher = SHA256.Create();
                    hashbin = sha256Hasher.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
                case HASH_ALG.SHA384:
                    SHA384 sha384Hasher = SHA384.Create();
                    hashbin = sha384Hasher.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
                case HASH_ALG.SHA512:
                    SHA512 sha512Hasher = SHA512.Create();
                    hashbin = sha512Hasher.ComputeHash(Encoding.UTF8.GetBytes(strSrcData));
                    break;
            }

            if(hashbin.Length != 0)
            {
                for(int i=0; i<hashbin.Length; i++)
                {
                    strBuild.Append(hashbin[i].ToString("X2"));
                }
            }

            strRetb64 = strBuild.ToString();
            return strRetb64;
        }
    }
}
