/*
 * Fetches a single sign-on token for the document's user from the URL held in the document's
 * settings. getSSOToken adds the user code, passed through Utility.getEncrypt and then
 * URL-encoded, as the userId query parameter. It sends the request with the default credentials
 * and reads the whole response as text. The trimmed text is returned only when it is longer than
 * 30 characters. Otherwise, and after any exception, which is logged, the result is an empty
 * string, so callers test it with string.IsNullOrEmpty.
 */
using System;
using System.Windows;
using System.Net;
using System.IO;

using MCV.Common;
using MCV.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using System.Configuration;
using System.Security.Cryptography;

namespace MCV.PortalPage
{
    /// <summary>
    /// MatrixPortalシングルサインオン用Client
    /// </summary>
    public static class SimpleSSOClient
    {

        /// <summary>
        /// SimpleSSO :Token取得
        /// </summary>
        public static string getSSOToken(Document doc)
        {
            try
            {
                //トークン取得URL
                string SSOUrl = doc.Setting.getSimpleSSOURL();

                //ログイン情報
                SSOUrl = SSOUrl + "?userId=" + System.Web.HttpUtility.UrlEncode(Utility.getEncrypt(doc.Setting.UserCode));

                WebRequest req = WebRequest.Create(SSOUrl);
                req.Credentials = CredentialCache.DefaultCredentials;
                ((HttpWebRequest)req).UserAgent = "MatrixCore3.0 WinHTTP";
                // An error HTTP status makes GetResponse throw, so it ends in the catch block and
                // yields an empty string.
                WebResponse res = req.GetResponse();
                String status = ((HttpWebResponse)res).StatusDescription;
                Stream resst = res.GetResponseStream();
                StreamReader sr = new StreamReader(resst);
                string responseText = sr.ReadToEnd();
                sr.Close();
                res.Close();
                if (responseText != null) responseText = responseText.Trim();
                // Length is the only test on the reply: a 31-character trimmed reply is returned,
                // while a 30-character one yields an empty string.
                if (responseText.Length > 30)
                {
                    return responseText;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(LogManager.ModuleName, MTXTrace.enDebugType.Error, ex.ToString());
                return string.Empty;
            }
        }

    }
}
