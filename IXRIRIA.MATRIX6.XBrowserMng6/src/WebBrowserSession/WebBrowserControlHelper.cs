/*
 * Wraps WinINet through P/Invoke to control the process-wide internet settings and cookie store.
 * The option calls pass a null internet handle, so they change settings for the whole process
 * rather than one connection. Integer option values are copied into a temporary CoTaskMem buffer
 * that is freed right after the call. The cookie methods swallow exceptions and report failure as
 * false or an empty string.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace WebBrowserSession
{
    public static class WebBrowserControlHelper
    {
        const Int32 INTERNET_OPTION_SUPPRESS_BEHAVIOR = 81;
        const Int32 INTERNET_SUPPRESS_COOKIE_PERSIST = 3;
        const Int32 INTERNET_OPTION_END_BROWSER_SESSION = 42;
        const Int32 INTERNET_COOKIE_HTTPONLY = 0x00002000;
        const Int32 ERROR_INSUFFICIENT_BUFFER = 122;

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "InternetSetCookie")]
        static extern Boolean InternetSetCookie(String lpszUrlName, String lpszCookieName, String lpszCookieData);

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "InternetGetCookieEx")]
        static extern bool InternetGetCookieEx(string lpszUrl, String lpszCookieName, StringBuilder lpszCookieData, ref Int32 lpdwSize,
            Int32 dwFlags, IntPtr lpReserved);         // reserved, must be NULL      

        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto, EntryPoint = "InternetSetOption", CallingConvention = CallingConvention.StdCall)]
        static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int dwBufferLength);

        /// <summary>
        /// 쿠키가 디스크에 영구 저장되지 않도록 설정합니다.
        /// </summary>
        public static void SuppressCookiePersistence()
        {
            // A 4-byte buffer holding the value 3 is passed with length 4. The result of
            // InternetSetOption is ignored, and the buffer is freed whatever the result.
            var ptrCommand = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int32)));
            Marshal.StructureToPtr(INTERNET_SUPPRESS_COOKIE_PERSIST, ptrCommand, true);
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_SUPPRESS_BEHAVIOR, ptrCommand, 4);
            Marshal.FreeCoTaskMem(ptrCommand);
        }

        /// <summary>
        /// 해당 프로그램에서 사용하는 쿠키를 모두 제거
        /// </summary>
        public static void EndBrowserSession()
        {
            IntPtr ptrCommand = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int32)));
            // Option 42 ends the browser session for this process, which discards its session
            // cookies; the value 0 in the buffer is what gets passed with it.
            Marshal.StructureToPtr(0, ptrCommand, true);
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, ptrCommand, 4);
            Marshal.FreeCoTaskMem(ptrCommand);
        }

        /// <summary>
        /// 인터넷 옵션 설정
        /// </summary>
        public static bool SetOption(int settingCode, int? option)
        {
            IntPtr optionPtr = IntPtr.Zero;
            int optionLength = 0;

            // A null option passes a null pointer with length 0 for options that take no buffer;
            // any other value is sent as a single 4-byte int.
            if (option != null)
            {
                optionLength = sizeof(int);
                optionPtr = Marshal.AllocCoTaskMem(optionLength);
                Marshal.WriteInt32(optionPtr, option.Value);
            }

            var success = InternetSetOption(IntPtr.Zero, settingCode, optionPtr, optionLength);

            if (optionPtr != IntPtr.Zero)
                Marshal.FreeCoTaskMem(optionPtr);

            return success;
        }

        public static bool SetCookie(string cookieString, string url_container, string url)
        {
            bool result = false;

            try
            {
                // A null or empty cookie string returns false without calling WinINet. The cookie
                // name is passed as null, so cookieString carries the full "name=value" text.
                if (string.IsNullOrEmpty(cookieString)) { return result; }
                
                result = InternetSetCookie(url, null, cookieString);
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static string GetCookie(string url)
        {
            string strCookies = string.Empty;

            try
            {
                StringBuilder cookies;
                // cookieLength is in/out: it gives WinINet the buffer size of 4096 characters. If
                // the cookies need more room the call fails, and the method returns an empty
                // string.
                int cookieLength = 4096;

                cookies = new StringBuilder(cookieLength);
                // INTERNET_COOKIE_HTTPONLY asks WinINet to include HttpOnly cookies, which are
                // otherwise left out of the result.
                int dwFlag = INTERNET_COOKIE_HTTPONLY;
                if (InternetGetCookieEx(url, null, cookies, ref cookieLength, dwFlag, IntPtr.Zero))
                {
                    strCookies = cookies.ToString();
                }
            }
            catch (Exception)
            {
            }

            return strCookies;
        }
    }
}
