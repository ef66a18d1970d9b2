/*
 * Finds the process name of the current user's default web browser from its registry association,
 * then looks for a running process of that name by window title. GetDefaultBrowserProcessName
 * supplies the name that FindBrowserTabForName expects. An empty name means the browser was not
 * recognized.
 */
using System;
using System.Linq;

namespace IXRIRIA.MATRIX6.DesignerModule.Util
{
    public static class HelperUtil
    {
        #region GetDefaultBrowserProcessName
        public static string GetDefaultBrowserProcessName()
        {
            string RegPath = @"SOFTWARE\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice";
            Microsoft.Win32.RegistryKey defaultBrowserKey = null;
            string _BrowserName = string.Empty;
            string result = string.Empty;

            // The key is opened read-only under the current user. If the key or its ProgId value
            // is missing, an empty string is returned.
            defaultBrowserKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegPath, false);
            if (defaultBrowserKey == null || defaultBrowserKey.GetValue("ProgId") == null)
                return result;
            _BrowserName = defaultBrowserKey.GetValue("ProgId").ToString();

            // The checks run in order and the first substring found wins, so a ProgId of
            // ChromeHTML gives "chrome". A ProgId not listed here leaves the result empty.
            if (_BrowserName.Contains("IE.HTTP")) // Internet Explorer
            {
                result = "iexplore";
            }
            else if (_BrowserName.Contains("MSEdgeHTM")) // Edge
            {
                result = "msedge";
            }
            else if (_BrowserName.Contains("ChromeHTML")) // Chrome
            {
                result = "chrome";
            }
            else if (_BrowserName.Contains("WhaleHTM")) // Naver Whale
            {
                result = "whale";
            }
            else if (_BrowserName.Contains("OperaStable")) // Opera
            {
                result = "opera";
            }
            else if (_BrowserName.Contains("FirefoxURL")) // Firefox
            {
                result = "firefox";
            }

            return result;
        }
        #endregion

        #region FindBrowserTabForName
        public static System.Diagnostics.Process FindBrowserTabForName(string _browserName, string _tabName)
        {
            System.Diagnostics.Process result = null;
            System.Diagnostics.Process[] searchProcess = System.Diagnostics.Process.GetProcessesByName(_browserName);
            if (searchProcess.Length == 0)
            {
                return result;
            }

            foreach (var process in searchProcess)
            {
                // Processes with no main window have no title to match, so they are skipped.
                if (process.MainWindowHandle == IntPtr.Zero)
                { continue; }

                // Returns the first process whose main window title contains the name, compared
                // with case; returns null if none matches.
                if (process.MainWindowTitle.Contains(_tabName))
                {
                    result = process;
                    break;
                }
            }

            return result;
        }
        #endregion
    }
}
