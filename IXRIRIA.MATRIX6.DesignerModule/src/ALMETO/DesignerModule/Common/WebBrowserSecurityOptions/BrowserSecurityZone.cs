/*
 * Wraps the Windows URL security manager COM object so callers can ask which security zone a URI
 * belongs to and what cookie or file-download policy applies to it. Each public method creates its
 * own manager instance, passes the URI's string form to one COM call and reads the result back. No
 * state is shared between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace ALMETO.DesignerModule.Common.WebBrowserSecurityOptions
{
    public static class BrowserSecurityZone
    {
        [ComImport, Guid("79eac9ee-baf9-11ce-8c82-00aa004ba90b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IInternetSecurityManager
        {
            /// <summary>
            /// These placeholder slots keep the vtable order, so MapUrlToZone and ProcessUrlAction
            /// bind to the right entries of the IUnknown-based interface; removing or reordering
            /// them would call the wrong native method.
            /// </summary>
            void Unused1();
            void Unused2();
            /// <summary>
            /// PreserveSig returns the raw HRESULT instead of throwing, and the callers test it
            /// themselves.
            /// </summary>
            [PreserveSig]
            int MapUrlToZone([In, MarshalAs(UnmanagedType.BStr)] string pwszUrl,
                out int pdwZone, [In] int dwFlags);
            void Unused3();
            [PreserveSig]
            int ProcessUrlAction(string pwszUrl, int dwAction, ref int pPolicy, int cbPolicy,
                                 ref Guid pContext, int cbContext, int dwFlags, int dwReserved);
        }

        /// <summary>
        /// Creating an instance of this ComImport class creates the COM object, which is then cast
        /// to the interface above.
        /// </summary>
        [ComImport, Guid("7b8a2d94-0ac9-11d1-896c-00c04fb6bfc4")]
        private class InternetSecurityManager
        {
        }

        const int URLACTION_COOKIES = 0x1A02;
        const int URLACTION_COOKIES_ENABLED = 0x1A10;
        const int URLACTION_SHELL_FILE_DOWNLOAD = 0x1803;
        const int URLPOLICY_ACTIVEX_CHECK_LIST = 65536;
        const int URLPOLICY_ALLOW = 0x0;
        const int URLPOLICY_AUTHENTICATE_CHALLENGE_RESPONSE = 65536;
        const int URLPOLICY_AUTHENTICATE_CLEARTEXT_OK = 0x0;
        const int URLPOLICY_AUTHENTICATE_MUTUAL_ONLY = 196608;
        const int URLPOLICY_BEHAVIOR_CHECK_LIST = 65536;
        const int URLPOLICY_CHANNEL_SOFTDIST_AUTOINSTALL = 196608;
        const int URLPOLICY_CHANNEL_SOFTDIST_PRECACHE = 131072;
        const int URLPOLICY_CHANNEL_SOFTDIST_PROHIBIT = 65536;
        const int URLPOLICY_CREDENTIALS_ANONYMOUS_ONLY = 196608;
        const int URLPOLICY_CREDENTIALS_CONDITIONAL_PROMPT = 131072;
        const int URLPOLICY_CREDENTIALS_MUST_PROMPT_USER = 65536;
        const int URLPOLICY_CREDENTIALS_SILENT_LOGON_OK = 0;
        const int URLPOLICY_DISALLOW = 0x3;
        const int URLPOLICY_JAVA_CUSTOM = 8388608;
        const int URLPOLICY_JAVA_HIGH = 65536;
        const int URLPOLICY_JAVA_LOW = 196608;
        const int URLPOLICY_JAVA_MEDIUM = 131072;
        const int URLPOLICY_JAVA_PROHIBIT = 0;
        const int URLPOLICY_MASK_PERMISSIONS = 15;
        const int URLPOLICY_QUERY = 1;
        const int PUAF_DEFAULT = 0x00000000;

        public static System.Security.SecurityZone MapUrlToZone(Uri uri)
        {
            IInternetSecurityManager securityManager = (IInternetSecurityManager)new InternetSecurityManager();
            int zoneNumber;
            // A negative HRESULT means failure and maps to NoZone. Otherwise the native zone
            // number is cast straight to the SecurityZone enum, so this depends on the two using
            // the same numbering.
            if (securityManager.MapUrlToZone(uri.ToString(), out zoneNumber, 0) < 0)
                return System.Security.SecurityZone.NoZone;
            else
                return (System.Security.SecurityZone)zoneNumber;
        }

        public static bool TryAllowCookies(Uri uri)
        {
            IInternetSecurityManager securityManager = (IInternetSecurityManager)new InternetSecurityManager();
            int Policy = URLPOLICY_ALLOW;
            Guid contextGuid = Guid.Empty;
            // Policy is an in/out buffer. Marshal.SizeOf reports 4 bytes for the int and 16 for
            // the Guid context.
            int hresult = securityManager.ProcessUrlAction(uri.ToString(), URLACTION_COOKIES_ENABLED, ref Policy,
                Marshal.SizeOf(Policy), ref contextGuid, Marshal.SizeOf(contextGuid), 0, 0);
            // Only an HRESULT of exactly zero together with an allow policy returns true; any
            // other success code, any failure or any other policy gives false.
            return (hresult == 0) && (Policy == URLPOLICY_ALLOW);
        }

        public static void SetInternetSecureFileDownloadOption(Uri uri)
        {
            int Policy = URLPOLICY_ALLOW;
            Guid contextGuid = Guid.Empty;
            IInternetSecurityManager securityManager = (IInternetSecurityManager)new InternetSecurityManager();
            // Queries the shell file-download action for the URI with default flags.
            int hresult = securityManager.ProcessUrlAction(uri.ToString(), URLACTION_SHELL_FILE_DOWNLOAD,
                ref Policy, Marshal.SizeOf(Policy), ref contextGuid, Marshal.SizeOf(contextGuid),
                PUAF_DEFAULT, 0);
        }
    }
}
