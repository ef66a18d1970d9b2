/*
 * Writes FEATURE_BROWSER_EMULATION values under HKEY_LOCAL_MACHINE for three executable names,
 * which sets how the WebBrowser control renders inside those programs.
 */
using System;

namespace iCanvasDesigner
{
    public class RegistryKeyManager
    {
        public static void WriteIESetting()
        {
            Microsoft.Win32.RegistryKey key = null;

            // Any failure, such as no write access or a missing subkey, is swallowed, so startup
            // continues without the setting.
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software", true);
                key = key.OpenSubKey("Microsoft");
                key = key.OpenSubKey("Internet Explorer");
                key = key.OpenSubKey("MAIN");
                key = key.OpenSubKey("FeatureControl");
                key = key.OpenSubKey("FEATURE_BROWSER_EMULATION", true);
                key.SetValue("iCanvasDesigner.exe", "11000", Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("MatrixMetaDesigner.exe", "11000", Microsoft.Win32.RegistryValueKind.DWord);
                key.SetValue("iCanvasBrowser.exe", "11000", Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (Exception)
            {
            }
        }
    }
}
