using System;
using System.Security.Cryptography;
using System.Text;

namespace IXRIRIA.ZENRELIO.Core.Shell.Tool
{
    /// <summary>
    /// Salted hash of a text: the named algorithm (MD5, SHA1, SHA256, SHA384, SHA512) over the
    /// UTF-8 text followed by the salt, returned as Base64.
    /// </summary>
    public static class SimpleHash
    {
        public static string ComputeHash(string plainText, string hashAlgorithm, byte[] saltBytes)
        {
            byte[] textBytes = Encoding.UTF8.GetBytes(plainText);
            byte[] salted = new byte[textBytes.Length + (saltBytes == null ? 0 : saltBytes.Length)];
            textBytes.CopyTo(salted, 0);
            if (saltBytes != null) saltBytes.CopyTo(salted, textBytes.Length);

            using (HashAlgorithm hash = HashAlgorithm.Create((hashAlgorithm ?? "MD5").ToUpperInvariant()) ?? MD5.Create())
            {
                return Convert.ToBase64String(hash.ComputeHash(salted));
            }
        }
    }
}
