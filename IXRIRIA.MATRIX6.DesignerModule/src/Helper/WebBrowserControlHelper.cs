/*
 * Static wrappers over WinINet for process-wide browser options and cookies, plus Navigate helpers
 * for the WPF WebBrowser and the WebBrowser_V1 control. The option setters copy an int into
 * CoTaskMem and pass it to InternetSetOption with a null handle, which applies the setting to the
 * whole process; the buffer is freed afterwards. Cookie helpers swallow exceptions and report
 * false or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using SHDocVw;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{

    public static class WebBrowserControlHelper
    {
        #region Atrribue(Field, Const or etc..)

        const int INTERNET_OPTION_SUPPRESS_BEHAVIOR = 81;
        private const int INTERNET_SUPPRESS_COOKIE_PERSIST = 3;

        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        private const int INTERNET_COOKIE_HTTPONLY = 0x00002000;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        [DllImport("wininet.dll", EntryPoint = "InternetSetCookie", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern bool InternetSetCookie(string lpszUrlName, string lpszCookieName, string lpszCookieData);

        [DllImport("wininet.dll", EntryPoint = "InternetGetCookieEx", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern bool InternetGetCookieEx(string lpszUrl, string lpszCookieName, System.Text.StringBuilder lpszCookieData, ref int lpdwSize, int dwFlags, IntPtr lpReserved);

        [DllImport("wininet.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, System.IntPtr lpBuffer, int dwBufferLength);

        #endregion


        #region Public Method(IsPublic, Static or etc..)

        /// <summary>
        /// The buffer holds one int, so the length passed is 4 bytes.
        /// </summary>
        public static void SuppressCookiePersistence()
        {
            IntPtr optionPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            Marshal.StructureToPtr(INTERNET_SUPPRESS_COOKIE_PERSIST, optionPtr, true);

            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SUPPRESS_BEHAVIOR, optionPtr, 4);

            Marshal.FreeCoTaskMem(optionPtr);
        }

        public static void EndBrowserSession()
        {
            IntPtr optionPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
            Marshal.StructureToPtr(0, optionPtr, true);

            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, optionPtr, 4);
            Marshal.FreeCoTaskMem(optionPtr);
        }
        
        /// <summary>
        /// With no option value, a null pointer and length 0 are passed; otherwise a 4-byte buffer
        /// holds the value. The buffer is freed whatever InternetSetOption returns.
        /// </summary>
        public static bool SetOption(int settingCode, int? option)
        {
            IntPtr optionPtr = IntPtr.Zero;
            int size = 0;
            if (option.HasValue == true)
            {
                size = sizeof(int);
                optionPtr = Marshal.AllocCoTaskMem(size);
                Marshal.WriteInt32(optionPtr, option.Value);
            }

            bool success = InternetSetOption(IntPtr.Zero, settingCode, optionPtr, size);

            if (optionPtr != IntPtr.Zero)
                Marshal.FreeCoTaskMem(optionPtr);

            return success;
        }

        /// <summary>
        /// A null or empty cookie returns false without calling WinINet. Because the name is null,
        /// cookieString carries the name=value pair and any attributes.
        /// </summary>
        public static bool SetCookie(string cookieString, string url)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(cookieString)) return result;

                result = InternetSetCookie(url, null, cookieString);
            }
            catch (Exception)
            { }

            return result;
        }

        public static bool SetCookie(string cookieName, string cookieString, string url)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(cookieString)) return result;

                result = InternetSetCookie(url, cookieName, cookieString);
            }
            catch (Exception)
            { }

            return result;
        }

        /// <summary>
        /// Reads up to 4096 characters, including HttpOnly cookies because of the flag. Any
        /// failure, a too-small buffer among them, yields an empty string.
        /// </summary>
        public static string GetCookie(string url)
        {
            string cookieData = string.Empty;
            try
            {
                System.Text.StringBuilder lpCookieData;
                int iMaxSize = 4096;
                lpCookieData = new System.Text.StringBuilder(iMaxSize);

                int dwFlags = INTERNET_COOKIE_HTTPONLY;
                if (InternetGetCookieEx(url, null, lpCookieData, ref iMaxSize, dwFlags, IntPtr.Zero) == true)
                {
                    cookieData = lpCookieData.ToString();
                }
            }
            catch (Exception)
            { }

            return cookieData;
        }
        
        /// <summary>
        /// Example: "a=1; JSESSIONID=X1; Path=/" gives start 5 and the next ';' after it, so
        /// "JSESSIONID=X1" is cut out. It is then written as "JSESSIONID=X1; path=/portal" and so
        /// on for each of the eight paths. When the name is absent or no ';' follows the pair,
        /// nothing is written.
        /// </summary>
        public static void SetSessionCookie(string cookieString, string baseURL)
        {
            try
            {
                int jsessionStartIndex = cookieString.IndexOf("JSESSIONID=");
                int jsessionEndIndex = cookieString.IndexOf(';', jsessionStartIndex);

                if (jsessionStartIndex >= 0 && jsessionStartIndex < jsessionEndIndex)
                {
                    string jsessionString = cookieString.Substring(jsessionStartIndex, jsessionEndIndex - jsessionStartIndex);
                    

                    List<string> urlPaths = new List<string>();
                    urlPaths.Add("/");
                    urlPaths.Add("/portal");
                    urlPaths.Add("/iStudio");
                    urlPaths.Add("/extention");
                    urlPaths.Add("/belvelia6");
                    urlPaths.Add("/viewapp");
                    urlPaths.Add("/servlet");
                    urlPaths.Add("/Common");
                    

                    foreach (string item in urlPaths)
                    {
                        string newCookieString = string.Format("{0}; path={1}", jsessionString, item);
                        SetCookie(newCookieString, baseURL);
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// An empty param means a plain navigation. POST sends param as a form body encoded with
        /// the system default code page. GET appends it after '?', so "page" with "x=1" becomes
        /// "page?x=1". Any other request type with a param does nothing.
        /// </summary>
        public static void Navigate(System.Windows.Controls.WebBrowser browser, string url, enWebRequestType enType = enWebRequestType.POST, string param = "")
        {
            try
            {
                if (string.IsNullOrEmpty(param) == true)
                {
                    browser.Navigate(url);
                }
                else
                {
                    if (enType == enWebRequestType.POST)
                        browser.Navigate(url, null, System.Text.Encoding.Default.GetBytes(param), "Content-Type: application/x-www-form-urlencoded");
                    else if (enType == enWebRequestType.GET)
                    {
                        url = string.Format("{0}?{1}", url, param);
                        browser.Navigate(url);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same rules as the WPF overload; this control's Navigate takes one more argument before
        /// the post data.
        /// </summary>
        public static void Navigate(WebBrowser_V1 browser, string url, enWebRequestType enType = enWebRequestType.POST, string param = "")
        {
            try
            {
                if (string.IsNullOrEmpty(param) == true)
                {
                    browser.Navigate(url);
                }
                else
                {
                    if (enType == enWebRequestType.POST)
                        browser.Navigate(url, null, null, System.Text.Encoding.Default.GetBytes(param), "Content-Type: application/x-www-form-urlencoded");
                    else if (enType == enWebRequestType.GET)
                    {
                        url = string.Format("{0}?{1}", url, param);
                        browser.Navigate(url);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
