/*
 * Creates RSA keys and uses them to exchange short strings as hex text.
 * GenRSAPublicKeyForMatrixServer posts a key request to the server at baseUrl and blocks until the
 * reply handler has built a public key from the returned modulus. GenRSAKey makes a local key pair
 * instead. RSAEncrypt and RSADecrypt use PKCS#1 v1.5 padding and carry the ciphertext as uppercase
 * hex, which HexStringToByte turns back into bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Linq;

using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXRIRIA.MATRIX6.Core.Util.Secure
{
    public static class RSA
    {
        private const string PUBLICKEY_MODULES = "publicKeyModulus";
        private const string PUBLICKEY_EXPONENT = "publicKeyExponent";

        public static RSACryptoServiceProvider GenRSAPublicKeyForMatrixServer(string baseUrl, int keySize = 2048)
        {
            RSACryptoServiceProvider pubKey = null;
            // Releases the waiting caller once the asynchronous post completes. The handler sets
            // it in finally, so WaitOne below is also released when parsing fails.
            AutoResetEvent evt = new AutoResetEvent(false);

            string publicKeyModulus = string.Empty;
            string responseData = string.Empty;
            string postData = string.Empty;
            string  serverUrl = string.Empty;

            serverUrl = string.Format("{0}/portal/service/login_action.jsp", baseUrl);
            postData = "actionKey=getRsaKey";

            var dataSource = new DataSourceBase();
            dataSource.ExecuteCompleted += (s, arg) =>
            {
                try
                {
                    responseData = arg.ResponseData;
                    var res = JsonConvert.DeserializeObject<JObject>(responseData);
                    // The reply must be a JSON object whose publicKeyModulus field holds the
                    // modulus as hex. The exponent is not read from the reply but fixed at bytes
                    // 01 00 01, which is 65537.
                    publicKeyModulus =  res[PUBLICKEY_MODULES].ToString();

                    var rsaPubKinfo = new RSAParameters
                    {
                        Modulus = HexStringToByte(publicKeyModulus),
                        Exponent = new byte[] { 1, 0, 1 }
                    };

                    pubKey = new RSACryptoServiceProvider(keySize);
                    pubKey.ImportParameters(rsaPubKinfo);
                }
                finally
                {
                    if (pubKey != null)
                        pubKey.PersistKeyInCsp = true;
                    evt.Set();
                }


            };

            dataSource.BeginPost(serverUrl, postData, enRequestType.reqPost, null, "application/x-www-form-urlencoded");

            evt.WaitOne();

            // Null when the reply could not be turned into a key.
            return pubKey;
        }

        public static RSACryptoServiceProvider GenRSAKey()
        {
            RSACryptoServiceProvider pubKey = new RSACryptoServiceProvider();
            try
            {
                // Generates a fresh key pair and copies it, private part included, into the
                // returned provider. Any exception is swallowed and the provider is returned as
                // constructed.
                RSAParameters parameters = System.Security.Cryptography.RSA.Create().ExportParameters(true);
                pubKey.ImportParameters(parameters);

                string pubString = pubKey.ToXmlString(true);
                RSAParameters publicKeyInfo = new RSAParameters
                {
                    Modulus = parameters.Modulus,
                    Exponent = parameters.Exponent
                };
                pubKey.ImportParameters(parameters);
            }
            catch { }

            return pubKey;

        }

        public static string RSAEncrypt(RSACryptoServiceProvider pubKey, string plainData)
        {
            string encData = string.Empty;

            try
            {
                var utf8Data = UTF8Encoding.UTF8.GetBytes(plainData);
                // Passing false selects PKCS#1 v1.5 padding, so with a 2048-bit key the plaintext
                // may be at most 245 UTF-8 bytes; longer input throws and yields an empty string.
                // Example: bytes 0A 1B become "0A-1B" and then "0A1B". A 2048-bit key gives 512
                // hex characters.
                var encVal = pubKey.Encrypt(utf8Data, false);
                encData = BitConverter.ToString(encVal).Replace("-", string.Empty);
            }
            catch (Exception)
            {
            }


            return encData;
        }
        public static string RSADecrypt(RSACryptoServiceProvider pubKey, string encData)
        {
            string plainData = string.Empty;
            try
            {
                // Needs a provider that holds the private key. Any failure, including an
                // odd-length hex string, returns an empty string.
                var utf8Data = HexStringToByte(encData);
                var splainData = pubKey.Decrypt(utf8Data, false);
                plainData = UTF8Encoding.UTF8.GetString(splainData);
            }
            catch (Exception)
            {
            }

            return plainData;
        }

        #region Private Method

        /// <summary>
        /// Takes each pair of hex digits starting at an even offset, so "A1b2" gives bytes 0xA1 and
        /// 0xB2. An odd length makes the last Substring call throw.
        /// </summary>
        private static byte[] HexStringToByte(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                                .Where(x => x % 2 == 0)
                                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                                .ToArray();
        }

        #endregion
    }
}
