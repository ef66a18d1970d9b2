using System;
using System.Net;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public static class WebProxyHelper
    {
        /// <summary>
        /// These access types and flags are passed straight to WinHTTP, so their values must match
        /// the WinHTTP header definitions.
        /// </summary>
        public const int WINHTTP_ACCESS_TYPE_DEFAULT_PROXY = 0;
        public const int WINHTTP_ACCESS_TYPE_NO_PROXY = 1;
        public const int WINHTTP_ACCESS_TYPE_NAMED_PROXY = 3;

        public const int WINHTTP_AUTOPROXY_AUTO_DETECT = 0x00000001;
        public const int WINHTTP_AUTOPROXY_CONFIG_URL = 0x00000002;
        public const int WINHTTP_AUTOPROXY_RUN_INPROCESS = 0x00010000;
        public const int WINHTTP_AUTOPROXY_RUN_OUTPROCESS_ONLY = 0x00020000;

        public const int WINHTTP_AUTO_DETECT_TYPE_DHCP = 0x00000001;
        public const int WINHTTP_AUTO_DETECT_TYPE_DNS_A = 0x00000002;

        /// <summary>
        /// StructLayout for transferring autoproxy options between the client and system
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINHTTP_AUTOPROXY_OPTIONS
        {
            /// <summary>
            /// DWORD that contains flags indicating which methods of proxy discovery are to be used. 
            /// Proxy discovery can be automatic or manual through a provided proxy configuration script.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwFlags;

            /// <summary>
            /// DWORD that contains auto-detect flags. 
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwAutoDetectFlags;

            /// <summary>
            /// LPCWSTR that contains a pointer to a wide string containing the configuration (.pac) file URL.
            /// </summary>
            public string lpszAutoConfigUrl;

            /// <summary>
            /// Pointer to a reserved field. Do not use this field.
            /// </summary>
            public IntPtr lpvReserved;

            /// <summary>
            /// DWORD that contains WinHTTP internal flags specific for a request.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwReserved;

            /// <summary>
            /// WORD that contains a Boolean value. If TRUE, Autologon will be enabled for the specific request.
            /// </summary>
            public Boolean fAutoLoginIfChallenged;
        }

        /// <summary>
        /// StructLayout for receiving proxy information for system
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINHTTP_PROXY_INFO
        {
            /// <summary>
            /// Access type
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int dwAccessType;

            /// <summary>
            /// If used, a pointer to a wide character string containing the proxy servers. 
            /// </summary>
            public string lpszProxy;

            /// <summary>
            /// If used, a pointer to a wide character string containing the proxy bypass information.
            /// </summary>
            public string lpszProxyBypass;
        }

        /// <summary>
        /// CharSet.Unicode passes strings as UTF-16, as WinHTTP expects.
        /// </summary>
        [DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr WinHttpOpen(
            string pwszUserAgent,
            int dwAccessType, IntPtr pwszProxyName,
            IntPtr pwszProxyBypass,
            int dwFlags);

        [DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool WinHttpGetProxyForUrl(
            IntPtr hSession,
            string lpcwszUrl,
            ref WINHTTP_AUTOPROXY_OPTIONS pAutoProxyOptions,
            ref WINHTTP_PROXY_INFO pProxyInfo);

        [DllImport("winhttp.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool WinHttpCloseHandle(IntPtr hInternet);

        /// <summary>
        /// No CharSet is given here because the struct's string fields carry LPWStr themselves.
        /// </summary>
        [DllImport("winhttp.dll", SetLastError = true)]
        public static extern bool WinHttpGetIEProxyConfigForCurrentUser(
            ref WINHTTP_CURRENT_USER_IE_PROXY_CONFIG pProxyConfig);


        /// <summary>
        /// Returns null when WinHTTP reports failure or any exception is thrown. Otherwise it
        /// returns a WebProxy built from the proxy string WinHTTP resolved for url.
        /// </summary>
        public static System.Net.WebProxy GetProxyForURL(string url)
        {
            System.Net.WebProxy proxy = null;
            string proxyServer = string.Empty;
            string autoConfigUrl = string.Empty;

            try
            {


                // A failed open returns IntPtr.Zero, and the lookup below then fails, leaving
                // proxy null.
                IntPtr hInternet = WinHttpOpen(
                    "User",
                    WINHTTP_ACCESS_TYPE_DEFAULT_PROXY,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    0);

                WINHTTP_AUTOPROXY_OPTIONS AutoProxyOptions = new WINHTTP_AUTOPROXY_OPTIONS();
                WINHTTP_PROXY_INFO ProxyInfo = new WINHTTP_PROXY_INFO();
                WINHTTP_CURRENT_USER_IE_PROXY_CONFIG IEProxyConfig = new WINHTTP_CURRENT_USER_IE_PROXY_CONFIG();

                // If this call fails, autoConfigUrl stays empty for the lookup below.
                bool isSucceed = WinHttpGetIEProxyConfigForCurrentUser(ref IEProxyConfig);

                if (isSucceed)
                {
                    if (!string.IsNullOrEmpty(IEProxyConfig.AutoConfigUrl))
                        autoConfigUrl = IEProxyConfig.AutoConfigUrl;
                    if (!string.IsNullOrEmpty(IEProxyConfig.Proxy))
                        proxyServer = IEProxyConfig.Proxy;
                }

                // Only the configuration-script method is requested, so the lookup depends on the
                // URL taken from the IE settings above.
                AutoProxyOptions.dwFlags = WINHTTP_AUTOPROXY_CONFIG_URL;
                AutoProxyOptions.dwAutoDetectFlags = WINHTTP_AUTO_DETECT_TYPE_DHCP | WINHTTP_AUTO_DETECT_TYPE_DNS_A;
                AutoProxyOptions.lpszAutoConfigUrl = autoConfigUrl;

                isSucceed = WinHttpGetProxyForUrl(
                                hInternet,
                                url,
                                ref AutoProxyOptions,
                                ref ProxyInfo);

                // On failure proxy keeps its initial null, and that null is what callers get back.
                if (isSucceed)
                {
                    proxyServer = ProxyInfo.lpszProxy;
                    proxy = new WebProxy(proxyServer);
                }

                // Closing only on this path is why a thrown exception skips it; the catch below
                // returns whatever proxy holds.
                WinHttpCloseHandle(hInternet);

            }
            catch { }


            return proxy;

        }

        /// <summary>
        /// No StructLayout is given, but C# structs default to sequential layout. Field order must
        /// therefore stay as in the native struct: auto-detect, config URL, proxy, bypass.
        /// </summary>
        public struct WINHTTP_CURRENT_USER_IE_PROXY_CONFIG
        {
            /// <summary>
            /// Marshalled as a 4-byte Win32 BOOL.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public Boolean AutoDetect;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string AutoConfigUrl;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string Proxy;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string ProxyBypass;
        }



    }
}
