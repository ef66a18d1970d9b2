using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// Browser-control options of the programs that host web pages (053's start, 050's property argument).
    /// </summary>
    public static class WebControlOptions
    {
        /// <summary>
        /// Lets the WebBrowser controls of this program render as IE 11 (FEATURE_BROWSER_EMULATION 11000 under HKCU
        /// for this program's file name, as 036's RegistryKeyManager does for its programs under HKLM).
        /// </summary>
        public static void Add_InternetExplorer_FeatureControl()
        {
            string exe = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
                key.SetValue(exe, 11000, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The property JSON a web page hands over, without its browser cookie text (<c>CookieString</c>): the new
        /// process makes its own session.
        /// </summary>
        public static string RemoveCookieDataForMatrixProperty(string propertyJson)
        {
            JObject property = JObject.Parse(propertyJson);
            property.Remove("CookieString");
            return property.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
