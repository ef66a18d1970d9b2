/*
 * Runs a login dialog. It centres itself over the window whose handle is the module's HWndExcel,
 * lets the user pick a server in a combo box and enter a password, then logs in through the
 * module's view model and saves the settings. On load, the server choices come from the
 * ServerSettings config section, or from the registry BaseURL if that section is missing or empty.
 * After the server-set dialog confirms, they are refreshed from a serverinfo.config downloaded
 * from the base URL. _ServerList is the shared state: it is filled by ReadServerInfo or
 * ReadRegistryServerInfo, the combo is rebuilt from it, and WriteServerInfo or
 * WriteRegistryServerInfo persist it. Most handlers dereference _module, so the constructor taking
 * a module must be used; failures are logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// LoginWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Current-user registry key that holds the Count, Server0..ServerN-1 and Selected values
        /// used by ReadRegistryServerInfo and WriteRegistryServerInfo.
        /// </summary>
        public const string RegistrySubKey = @"SOFTWARE\Ixriria\belveLia\ServerInfo";

        private AddinModule _module;
        /// <summary>
        /// Keyed by server name, so two entries with the same name make Add throw; the readers
        /// catch that, which leaves the list partly filled.
        /// </summary>
        public Dictionary<string, SKI.ServerModel> _ServerList = new Dictionary<string, SKI.ServerModel>();
        public string _selItems;
        /// <summary>
        /// String concatenation with a null machine TEMP variable gives "\serverinfo.config", which
        /// is the root of the current drive.
        /// </summary>
        private string mConfigPath = (Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine) + @"\serverinfo.config");

        public LoginWindow()
        {
            InitializeComponent();
            // Positioning waits for SourceInitialized because the window's Width and Height are
            // needed for centring and the window handle exists by then.
            this.SourceInitialized += LoginWindow_SourceInitialized;
        }

        private void LoginWindow_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_INFO, "LoginWindow Start");                

                // Worked example: an Excel rect at left 100 and width 1000 with a 400-wide window
                // gives Left = 100 + 500 - 200 = 400, truncated to an integer.
                double left = 0, width = 0, top = 0, height = 0;

                WinAPI.Win32Rect rtExcel = new WinAPI.Win32Rect();
                WinAPI.GetWindowRect((IntPtr)_module.ViewModel.HWndExcel, ref rtExcel);
                left = rtExcel.Left;
                width = rtExcel.Width;
                top = rtExcel.Top;
                height = rtExcel.Height;

                // Only a negative left edge is clamped, to keep the dialog from starting left of
                // the primary screen's origin; top is not clamped.
                if (left < 0)
                {
                    left = 0;
                }

                this.Left = (Int32)(left + ((width / 2) - (this.Width / 2)));
                this.Top = (Int32)(top + ((height / 2) - (this.Height / 2)));

                this.Title = LanguageManager.lblLogin;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        public LoginWindow(AddinModule module)
            : this()
        {
            try
            {
                _module = module;
                // Binding to module.Property lets the XAML controls read and write the same
                // settings object that btnOK_Click later saves.
                this.DataContext = _module.Property;

                // Registry settings are loaded before txtUser is filled, so the user code shown is
                // the last one stored.
                _module.Property.ReadRegistryInfo(false);

                txtUser.Text = _module.Property.UserCode;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no SelectedValuePath, SelectedValue is the selected item itself, so its
                // string form becomes BaseURL. If nothing is selected this throws, the catch logs
                // it, and the dialog stays open.
                string strBaseURL = cbBaseServerAddress.SelectedValue.ToString();
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_TRACE, string.Format("LoginWindow ResultURL : {0}", strBaseURL));
                
                _module.Property.BaseURL = strBaseURL;
                _module.Property.Password = txtPassWord.Password;

                // The steps below run only if Login returns without throwing. Any exception here
                // or later skips DialogResult, so the caller never sees true for a partial login.
                _module.ViewModel.Login(_module.Property.UserCode, _module.Property.Password, false);

                // WriteServerInfo reads the combo's SelectedIndex, so it has to run while the
                // combo still holds the user's selection.
                WriteServerInfo();
                _module.Property.WriteRegistryInfo();

                DesignerModule.Common.InstallPackageHelper.InstallPackage(
                    DesignerModule.Common.InstallPackageHelper.DesingerType.EXCEL, _module.Property.BaseURL, _module.Property.LanguageCode, "i-CANVAS");

                _module.AddCommonModule();
                // The connection is opened only after login and AddCommonModule, and its
                // repository DB type and schema type are stored as ints on Property.
                IXRIRIA.ZENRELIO.Core.Data.DataSourceBase dataSource = _module.Property.GetConnection("");
                _module.Property.RepositoryDBType = (int)dataSource.GetRepositoryDBInfo();
                _module.Property.SchemaType = (int)dataSource.RepositoryInfo.SchemaType;                

                // Setting DialogResult to true is what lets ShowDialog callers tell a completed
                // login from a cancel or close.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        private void TextBlock_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicking the label flips the flag in either direction, so two clicks restore the
                // original value.
                _module.Property.IsAutoLogin = !_module.Property.IsAutoLogin;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        private void txtPassWord_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void btnServer_Click(object sender, RoutedEventArgs e)
        {
            try
            {                
                // The server-set dialog gets this window's bounds and the current selection's
                // text, or null when nothing is selected.
                SKI.ServerSetWnd window = new SKI.ServerSetWnd(this, 
                    new Rect(this.Left, this.Top, this.Width, this.Height),
                    (cbBaseServerAddress.SelectedItem == null ? null : cbBaseServerAddress.SelectedItem.ToString()));

                if (window.ShowDialog() == true)
                {
                    // On confirmation, the list is reloaded from the server config at the current
                    // BaseURL, not from the registry. The combo is then rebuilt from those names
                    // and _selItems is selected.
                    ReadServerInfo();
                    cbBaseServerAddress.Items.Clear();

                    foreach (KeyValuePair<string, SKI.ServerModel> item in _ServerList)
                    {
                        cbBaseServerAddress.Items.Add(item.Value.ServerName);
                    }
                    cbBaseServerAddress.SelectedItem = _selItems;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        public int ReadRegistryServerInfo()
        {
            int sel = -1;
            try
            {
                _ServerList.Clear();

                Microsoft.Win32.RegistryKey myRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistrySubKey);
                if (myRegKey != null)
                {
                    // When Count is absent, the default "" cannot be cast to int. The cast throws,
                    // the catch logs it, and the method returns -1 with an empty list.
                    int cnt = (int)myRegKey.GetValue("Count", "");
                    for (int i = 0; i < cnt; i++)
                    {
                        string key = string.Format("Server{0}", i);
                        // Each value is "name@url"; "A@B" yields name "A" and URL "B". A value
                        // without '@' throws IndexOutOfRangeException, and only the text before a
                        // second '@' is kept as the URL.
                        string value = myRegKey.GetValue(key, "").ToString();

                        SKI.ServerModel server = new SKI.ServerModel();
                        server.ServerName = value.Split('@')[0];
                        server.ServerURL = value.Split('@')[1];

                        _ServerList.Add(server.ServerName, server);
                    }

                    // The stored selection index is returned as-is, with no check against the
                    // number of servers read.
                    sel = (int)myRegKey.GetValue("Selected", "");
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
            // Returns -1 when the key is missing or any step fails, otherwise the stored Selected
            // index.
            return sel;
        }

        public void WriteRegistryServerInfo(bool bServerList)
        {
            try
            {
                Microsoft.Win32.RegistryKey myRegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistrySubKey);
                if (myRegKey != null)
                {
                    // The flag chooses between saving the whole server list and saving only the
                    // combo's current index; a single call never writes both.
                    if (bServerList)
                    {
                        int i = 0;
                        foreach (KeyValuePair<string, SKI.ServerModel> item in _ServerList)
                        {
                            string key = string.Format("Server{0}", i);
                            string Value = string.Format("{0}@{1}", item.Value.ServerName, item.Value.ServerURL);

                            myRegKey.SetValue(key, Value);
                            i++;
                        }

                        // Count is written after the entries, and readers stop at Count, so
                        // higher-numbered ServerN values left from a longer list are ignored.
                        myRegKey.SetValue("Count", _ServerList.Count);
                    }
                    else
                    {
                        myRegKey.SetValue("Selected", cbBaseServerAddress.SelectedIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        private void SetFileSecurity(string filePath)
        {
            try
            {
                string temp = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.D_INFO, temp);

                //NTFS FileSecurity object, get the current file ACL
                System.Security.AccessControl.FileSecurity fSecurity = File.GetAccessControl(filePath);

                //Add the FileSystemAccessRule to the security settings
                fSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(temp,
                    System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.AccessControlType.Allow));

                //Set the new access settings.
                File.SetAccessControl(filePath, fSecurity);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        public int ReadServerInfo()
        {
            System.Net.WebClient webClient = null;
            System.IO.Stream Stream = null;
            System.IO.StreamReader sReader = null;
            int sel = -1;
            try
            {
                _ServerList.Clear();
                // The server list is downloaded from a fixed path under the current BaseURL, so
                // BaseURL must already be set before this call.
                string xmlURL = string.Format("{0}/extention/belvelia6/serverinfo.config", _module.Property.BaseURL);

                webClient = new WebClient();
                Stream = webClient.OpenRead(xmlURL);
                // Encoding.Default decodes with the system's default code page, not with the
                // encoding named in the XML declaration.
                sReader = new System.IO.StreamReader(Stream, Encoding.Default);
                string sXML = sReader.ReadToEnd();

                GXLServerInfo cInfo = GXLServerInfo.DeSerialize(sXML);

                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_INFO,
                    string.Format("LoginWindow ReadServerInfo Count : {0}, Path : {1}", cInfo.SInfo.Count, mConfigPath));

                foreach (KeyValuePair<string, Server> ki in cInfo.SInfo)
                {
                    SKI.ServerModel server = new SKI.ServerModel();
                    server.ServerName = ki.Value.Name;
                    server.ServerURL = ki.Value.URL;

                    _ServerList.Add(server.ServerName, server);
                }

                // Returns the server-side selected index, or -1 if download, parsing or list
                // filling failed; in that case _ServerList may be empty or partial.
                sel = cInfo.SelectIdx;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
            finally
            {
                // The stream and reader are closed in finally so that a failed download or parse
                // does not leave the web connection open.
                if (Stream != null) Stream.Close();
                if (sReader != null) sReader.Close();
                if (webClient != null) webClient.Dispose();
            }
            return sel;
        }

        public void WriteServerInfo()
        {
            try
            {
                GXLServerInfo cInfo = new GXLServerInfo();
                // The saved index is the combo's position, which matches _ServerList order only if
                // the combo was built from that list.
                cInfo.SelectIdx = cbBaseServerAddress.SelectedIndex;

                foreach (KeyValuePair<string, SKI.ServerModel> item in _ServerList)
                {
                    Server server = new Server();
                    server.Name = item.Value.ServerName;
                    server.URL = item.Value.ServerURL;

                    cInfo.SInfo.Add(server.Name, server);
                }

                string sXML = cInfo.Serialize();
                // The serializer's string output declares utf-16, but File.WriteAllText writes
                // UTF-8 by default, so the declaration is rewritten to match the file's bytes.
                sXML = sXML.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");

                System.IO.File.WriteAllText(this.mConfigPath, sXML);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                int idx = SetServerList();
                // SetServerList may already have picked the server matching the registry BaseURL;
                // the fallback to the first item applies only when nothing was selected.
                if (this.cbBaseServerAddress.SelectedIndex < 0)
                    this.cbBaseServerAddress.SelectedIndex = idx;

                // Focus goes to whichever field the user most likely needs: the user box when no
                // stored user code exists, otherwise the password box.
                if (string.IsNullOrEmpty(txtUser.Text))
                    txtUser.Focus();
                else
                    txtPassWord.Focus();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.D_ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// 서버 리스트 설정
        /// </summary>
        /// <returns></returns>
        private int SetServerList()
        {
            try
            {
                #region [=== Registery Setting ===]
                String BaseURL = string.Empty;
                String LanguageCode = string.Empty;
                // The key is opened writable, but only BaseURL and LanguageCode are read from it
                // here.
                Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\IxriRia\belveLia", true);
                if (rkey != null)
                {
                    BaseURL = rkey.GetValue("BaseURL") as String;
                    LanguageCode = rkey.GetValue("LanguageCode") as String;
                    rkey.Close();
                }
                #endregion

                ServerConfigSection section = System.Configuration.ConfigurationManager.GetSection("ServerSettings") as ServerConfigSection;
                if (section == null || section.Instances.Count == 0)
                {
                    // With no configured servers, the registry BaseURL is the only choice. If it
                    // is empty or missing, new Uri throws, the empty catch swallows it, and the
                    // method returns -1.
                    Uri uri = new Uri(BaseURL);
                    this.cbBaseServerAddress.Items.Add(uri);
                    this.cbBaseServerAddress.SelectedIndex = 0;
                }
                else
                {
                    int idx = 0;
                    foreach (ServerConfigInstanceElement var in section.Instances)
                    {
                        this.cbBaseServerAddress.Items.Add(var.ServerName);

                        // Matching ignores case, and if several servers share the BaseURL the last
                        // one stays selected.
                        if (string.Compare(var.BaseURL, BaseURL, true) == 0)
                        {
                            this.cbBaseServerAddress.SelectedIndex = idx;
                        }
                        idx++;
                    }
                }

            }
            catch (Exception)
            {
            }

            // Returns 0 whenever any item exists, not the index of the matched server; callers use
            // it only as a fallback selection.
            return (this.cbBaseServerAddress.Items.Count > 0 ? 0 : -1);
        }

        private void Window_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is treated like clicking OK, with the same validation and error handling;
            // KeyEventArgs is passed through as the RoutedEventArgs.
            if (e.Key == Key.Enter)
            {
                btnOK_Click(sender, e);
            }
        }
    }
}
