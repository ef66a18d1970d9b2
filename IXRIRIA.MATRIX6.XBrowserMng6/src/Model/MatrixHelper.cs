/*
 * Supplies Win32 calls for showing, focusing and closing windows and for finding a spreadsheet
 * grid window, plus RSA encryption and a plain HTTP form post. EnumChildProc matches the
 * EnumChildWindows callback: the first child window whose class name is EXCEL7 ends the walk, and
 * its handle comes back in lParam. RSAEncrypt builds a public key from the hex modulus in
 * RSAPublicKeyInfo, encrypts UTF-8 text and returns upper-case hex, or an empty string if anything
 * fails.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Model
{
    public class RSAPublicKeyInfo
    {
        public string publicKeyModulus { get; set; }
        public string publicKeyExponent { get; set; }
    }
    public class LoginResponse
    {
        public bool isUse { get; set; }
        public string chkFlag { get; set; }
    }
    public class RequestCommand
    {
        public const string cmd_getrsakey = "actionKey=getRsaKey";
        public const string cmd_checkuser = "actionKey=checkUser";
    }
    public static class MatrixHelper
    {
        /// <summary>
        /// Shape of the EnumChildWindows callback; returning false stops the enumeration.
        /// </summary>
        public delegate bool EnumChildCallback(int hwnd, ref int lParam);
        public enum WM_MSG
        {
            WM_CLOSE = 0x10
        };

        [DllImport("kernel32.dll")]
        public static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("user32")]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, IntPtr WParam, IntPtr LParam);

        [DllImport("user32")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32")]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("Oleacc.dll")]
        public static extern int AccessibleObjectFromWindow(int hwnd, uint dwObjectID, byte[] riid, out ExcelWindow ptr);

        // Check for EXCEL7-Class windows.
        [DllImport("User32.dll")]
        public static extern bool EnumChildWindows(int hWndParent, EnumChildCallback lpEnumFunc, ref int lParam);
        
        [DllImport("User32.dll")]
        public static extern int GetClassName(int hWnd, StringBuilder lpClassName, int nMaxCount);

        public static bool EnumChildProc(int hwndChild, ref int lParam)
        {
            // Names longer than 127 characters are cut short, which cannot affect a match against
            // the six-character name below.
            StringBuilder buf = new StringBuilder(128);
            GetClassName(hwndChild, buf, 128);

            if (buf.ToString() == "EXCEL7")
            {
                // The handle reaches the caller through the ref parameter, and returning false
                // ends the enumeration, so only the first matching child is reported.
                lParam = hwndChild;
                return false;
            }
            else return true;
        }
        public static string RSAEncrypt(RSAPublicKeyInfo publicKeyParams, string plainData, int keySize = 2048)
        {
            string strResult = string.Empty;
            RSACryptoServiceProvider rsa = null;
            try
            {
                RSAParameters info = new RSAParameters();
                info.Modulus = HexStringToByte(publicKeyParams.publicKeyModulus);
                // The bytes 01 00 01 are the exponent 65537 in big-endian order.
                info.Exponent = new byte[3] { 1, 0, 1 };

                rsa = new RSACryptoServiceProvider(keySize);
                rsa.ImportParameters(info);

                byte[] dataToEncrypt = Encoding.UTF8.GetBytes(plainData);
                // Passing false selects PKCS#1 v1.5 padding, so a 2048-bit modulus takes at most
                // 245 bytes of UTF-8 input. Longer text throws, and the method then returns an
                // empty string.
                byte[] encryptedData = rsa.Encrypt(dataToEncrypt, false);
                // Example: the bytes 0x0A and 0xFF become "0A-FF" and then "0AFF", giving two
                // upper-case hex digits per byte.
                strResult = BitConverter.ToString(encryptedData).Replace("-", string.Empty);
            }
            catch (Exception)
            {

            }
            finally
            {
                if (rsa != null)
                    rsa.PersistKeyInCsp = false;
            }
            return strResult;
        }
        public static byte[] HexStringToByte(string hex)
        {
            // Reads two characters at each even index; "0AFF" gives indexes 0 and 2 and the bytes
            // 10 and 255. An odd length makes the last Substring run past the end and throw.
            return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
        }
        public static string HttpRequestPost(string srvURL, string requestData)
        {
            HttpWebRequest httpReq = (HttpWebRequest)WebRequest.Create(srvURL);
            byte[] subDatas = Encoding.UTF8.GetBytes(requestData);
            httpReq.Method = "POST";
            httpReq.ContentType = "application/x-www-form-urlencoded";
            httpReq.ContentLength = subDatas.Length;
            using (Stream reqStream = httpReq.GetRequestStream())
            {
                reqStream.Write(subDatas, 0, subDatas.Length);
            }
            // A non-success status surfaces here as a WebException, which nothing in this method
            // catches.
            HttpWebResponse httpResp = (HttpWebResponse)httpReq.GetResponse();
            // Only CRLF pairs are stripped from the body; a lone LF stays.
            return new StreamReader(httpResp.GetResponseStream()).ReadToEnd().Replace("\r\n", string.Empty);
        }
    }
}
