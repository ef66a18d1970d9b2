/*
 * Login window that checks a user against the server and, on success, hands control to a Loading
 * window that opens the main window. A click, or Enter in the password box, validates the three
 * fields, disables the window and calls login. login shows a Loading(true) progress window and
 * starts an asynchronous Login call; ExecuteUserInfo_CallBack then checks the password, the lock
 * flag and the group, and re-enables the window. The server list lives in the shared static
 * MainWindow.mConfigManager, which the constructor creates on first use and OnClosed saves.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using iCANVAS.Module.WebService;
using System.Data;
using iCANVAS.Localization;
using iCANVAS.Dialog;
using iCANVAS.Common;
using System.Windows.Media.Animation;

namespace iCanvasDesigner
{
    /// <summary>
    /// WinLogin.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WinLogin : Window
    {
        WebServiceClient mClient = null;
        /// <summary>
        /// Progress window shown while a login is pending; the callback closes it and clears this
        /// reference.
        /// </summary>
        Loading initLoading = null;

        public WinLogin()
        {
            // The config manager is static and shared, so it is created and read only by the first
            // WinLogin; later instances reuse it. The language falls back to "en" when the config
            // holds none.
            if (MainWindow.mConfigManager == null)
            {
                MainWindow.mConfigManager = new ConfigManager();
                MainWindow.mConfigManager.Read();
                LocalizationHelper.LanguageCode = string.IsNullOrEmpty(MainWindow.mConfigManager.LanguageCode) ? "en" : MainWindow.mConfigManager.LanguageCode;
            }
            InitializeComponent();

            this.Height = 260;
            this.Width = 419;

            this.Title = string.Format("{0} {1}", LocalizationHelper.getString("PRODUCT_TITLE", "i-CANVAS Designer"), LocalizationHelper.getString("BTN_LOG_IN", "LOG IN"));
            this.Loaded += new RoutedEventHandler(WinLogin_Loaded);
            this.Closed += new EventHandler(WinLogin_Closed);
        }

        /// <summary>
        /// Shows the progress window owned by this one, normalizes the server URL into
        /// DialogSetting.ServiceURL and starts the login. The plain password travels in the args
        /// Tag, so the callback can compare it with the stored value. If anything throws before the
        /// call is made, the progress window is closed and this window is enabled again.
        /// </summary>
        private void login(string uid, string pwd, string serverUrl)
        {
            try
            {
                initLoading = new Loading(true);
                initLoading.Owner = this;
                initLoading.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                initLoading.Show();

                DialogSetting.ServiceURL = getWebqueryURL(serverUrl);
                mClient = new WebServiceClient();
                mClient.Login(
                    new WebServiceClientArgs(ExecuteUserInfo_CallBack, pwd),
                    uid,
                    pwd);
            }
            catch (Exception)
            {
                if (initLoading != null) initLoading.Close();
                initLoading = null;
                setIsEnabled(true);
            }
        }

        /// <summary>
        /// Decides success in stages, and each stage sets its own error code. A row must come back
        /// (WD_010103). The stored USER_PWD must equal one of the two encodings of the typed
        /// password, compared trimmed and case-insensitively (WD_010104). LOCK_FLAG must not be "Y"
        /// (WD_010105). Some row must have GROUP_CODE "SD" (WD_010106).
        /// </summary>
        private void ExecuteUserInfo_CallBack(WebServiceClientArgs arg)
        {
            if (initLoading != null) initLoading.Close();
            initLoading = null;

            Boolean loginSuccess = false;
            try
            {
                if (arg.Success)
                {
                    if (arg.DataTable != null && arg.DataTable.Rows.Count > 0)
                    {
                        loginSuccess = true;
                        string userCode = (String)arg.DataTable.Rows[0]["USER_CODE"];
                        string pwd = (String)arg.DataTable.Rows[0]["USER_PWD"];
                        string tag = (string)arg.Tag;

                        // UserCode is stored as soon as a row comes back, before the password is
                        // checked.
                        DialogSetting.UserCode = userCode;

                        if(Utility.getEncrypt(tag).Trim().ToUpper().Equals(pwd.ToUpper().Trim())
                            || Utility.getSha512Encrypt(tag).Trim().ToUpper().Equals(pwd.ToUpper().Trim()))
                        {
                            // Only the first row's password and lock flag are checked; the other
                            // rows are looked at only for the group code.
                            if (arg.DataTable.Rows[0]["LOCK_FLAG"].ToString() == "Y")
                            {
                                loginSuccess = false;
                                arg.ErrorCode = "WD_010105";
                                arg.Message = "The account is locked. Please ask administrator.";
                            }
                        }
                        else
                        {
                            loginSuccess = false;
                            arg.ErrorCode = "WD_010104";
                        }
                    }
                    else
                    {
                        loginSuccess = false;
                        arg.ErrorCode = "WD_010103";
                    }

                    if (loginSuccess)
                    {
                        loginSuccess = false;

                        // One "SD" row among all returned rows is enough.
                        foreach (DataRowView dr in arg.DataTable.DefaultView)
                        {
                            if ("SD".Equals(dr["GROUP_CODE"]))
                            {
                                loginSuccess = true;
                                break;
                            }
                        }

                        if (!loginSuccess)
                        {
                            arg.ErrorCode = "WD_010106";
                        }
                    }
                }
                else
                {
                    loginSuccess = false;
                }
            }
            catch (Exception ex)
            {
                // A failed cast, for example on a DBNull column, counts as a failed login and
                // replaces the message with the exception text.
                loginSuccess = false;
                arg.Message = ex.Message.ToString();
            }
            finally
            {
                // On failure, an error is shown, with WD_010101 as the code when no stage set one.
                // On success, the server's context URL is remembered, and a Loading window is
                // opened that logs in again through its parameterless constructor; then this
                // window closes.
                if (!loginSuccess) // 로그인 실패
                {
                    MessageBoxEx.DialogOwnerWindow = this;

                    if (string.IsNullOrEmpty(arg.ErrorCode))
                    {
                        arg.ErrorCode = "WD_010101"; // 로그인 정보가 잘못되었습니다.
                    }

                    MessageBoxEx.Error(arg.ErrorCode, arg.Message);
                }
                else
                {
                    setServerList(DialogSetting.getContextURL());

                    Loading loading = new Loading();
                    loading.Show();

                    this.Close();
                }
                // Runs after both branches, so the window is re-enabled even when it has just been
                // closed.
                setIsEnabled(true);
            }            
        }

        #region WinLogin Method
        /// <summary>
        /// The default false means a bare call disables the whole window, which blocks repeated
        /// clicks while a login is pending.
        /// </summary>
        private void setIsEnabled(Boolean isEnabled = false)
        {
            this.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Selects the last used server if IsContainItem (called with true) finds it in the list.
        /// Otherwise it selects the first entry, and an empty list leaves nothing selected.
        /// </summary>
        private void setComboItemSource()
        {
            //combobox - serverlist
            cboServerList.ItemsSource = MainWindow.mConfigManager.ServerList;
            // from setting data..!(last loged in url!)
            Boolean isServerExist = false;
            if (MainWindow.mConfigManager != null && MainWindow.mConfigManager.LastSelectedServer != null)
            {
                if (ConfigManager.IsContainItem(MainWindow.mConfigManager.ServerList, MainWindow.mConfigManager.LastSelectedServer, true))
                {
                    isServerExist = true;
                }
                else
                {
                    isServerExist = false;
                }
            }
            else
            {
                isServerExist = false;
            }

            if (!isServerExist)
            {
                if (MainWindow.mConfigManager != null)
                {
                    if (MainWindow.mConfigManager.ServerList.Count > 0)
                    {
                        cboServerList.SelectedItem = MainWindow.mConfigManager.ServerList[0];
                        cboServerList.SelectedValue = MainWindow.mConfigManager.ServerList[0].ContextURL;
                    }
                }
            }
            else
            {
                cboServerList.SelectedItem = MainWindow.mConfigManager.LastSelectedServer;
                cboServerList.SelectedValue = MainWindow.mConfigManager.LastSelectedServer.ContextURL;
            }
        }

        /// <summary>
        /// Uses the URL as both Name and ContextURL of a new entry, so the combo box shows the raw
        /// context URL.
        /// </summary>
        private void setServerList(string url)
        {
            ServerInfo lServerInfo = new ServerInfo();
            lServerInfo.Tag = "ServerInfo";
            lServerInfo.Name = url;
            lServerInfo.ContextURL = url;
            if (MainWindow.mConfigManager != null)
            {
                MainWindow.mConfigManager.addConfigItem(lServerInfo);
            }
        }
        #endregion
        #region Window Event
        private void WinLogin_Loaded(object sender, RoutedEventArgs e)
        {
            setComboItemSource();

            if (!string.IsNullOrEmpty(ConfigManager.DefaultFont))
            {
                this.FontFamily = new FontFamily(ConfigManager.DefaultFont);
            }

            txtUserName.Focus();
        }

        private void WinLogin_Closed(object sender, EventArgs e)
        {
            if (MessageBoxEx.DialogOwnerWindow == this)
            {
                MessageBoxEx.DialogOwnerWindow = null;
            }
        }

        /// <summary>
        /// Saves the server list, including any entry added by a successful login, before the
        /// Closed event clears the dialog owner.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (MainWindow.mConfigManager != null)
            {
                MainWindow.mConfigManager.Save();
            }
            if (initLoading != null)
                initLoading = null;

            base.OnClosed(e);
        }
        
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }
        #endregion
        #region Button Event
        /// <summary>
        /// Fields are checked in this order: user, password, server URL. The first empty one shows
        /// a warning, takes focus and re-enables the window. When all three are filled, the window
        /// stays disabled until the login callback re-enables it.
        /// </summary>
        private void ButtonLogin_Click(object sender, RoutedEventArgs e)
        {
            setIsEnabled(false);

            string strUid = txtUserName.Text;
            string strPassword = txtPassword.Password;
            string strServerUrl = txtServiceURL.Text;

            if (string.IsNullOrEmpty(strUid))
            {
                MessageBoxEx.Warning("MSG_ID_NOT_INPUTTED", string.Format("{0} {1}", LocalizationHelper.getString("PRODUCT_TITLE", "i-CANVAS Designer"), LocalizationHelper.getString("BTN_LOG_IN", "LOG IN")));
                txtUserName.Focus();
                setIsEnabled(true);
            }
            else if (string.IsNullOrEmpty(strPassword))
            {
                MessageBoxEx.Warning("MSG_PWD_NOT_INPUTTED", string.Format("{0} {1}", LocalizationHelper.getString("PRODUCT_TITLE", "i-CANVAS Designer"), LocalizationHelper.getString("BTN_LOG_IN", "LOG IN")));
                txtPassword.Focus();
                setIsEnabled(true);
            }
            else if (string.IsNullOrEmpty(strServerUrl))
            {
                MessageBoxEx.Warning("MSG_SERVERURL_NOT_INPUTTED", string.Format("{0} {1}", LocalizationHelper.getString("PRODUCT_TITLE", "i-CANVAS Designer"), LocalizationHelper.getString("BTN_LOG_IN", "LOG IN")));
                txtServiceURL.Focus();
                setIsEnabled(true);
            }
            else
                login(strUid, strPassword, strServerUrl);
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
        #region ComboBox Event
        /// <summary>
        /// The three combo handlers each copy the selected server's ContextURL into the URL box.
        /// Any exception, such as a null ContextURL, is ignored and leaves the text unchanged.
        /// </summary>
        private void cboServerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if ((sender as ComboBox).SelectedItem != null)
                {
                    ServerInfo lServerInfo = (ServerInfo)((sender as ComboBox).SelectedItem);
                    txtServiceURL.Text = lServerInfo.ContextURL.ToString();
                }
            }
            catch { }
        }

        private void cboServerList_Selected(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((sender as ComboBox).SelectedItem != null)
                {
                    ServerInfo lServerInfo = (ServerInfo)((sender as ComboBox).SelectedItem);
                    txtServiceURL.Text = lServerInfo.ContextURL.ToString();
                }
            }
            catch { }
        }

        private void cboServerList_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                if ((sender as ComboBox).SelectedItem != null)
                {
                    ServerInfo lServerInfo = (ServerInfo)((sender as ComboBox).SelectedItem);

                    // Writes only when the text differs, so a URL already shown is not rewritten
                    // each time the drop-down closes.
                    if(String.IsNullOrEmpty(txtServiceURL.Text) || txtServiceURL.Text != lServerInfo.ContextURL)
                    {
                        txtServiceURL.Text = lServerInfo.ContextURL.ToString();
                    }
                }
            }
            catch { }
        }
        #endregion

        #region Text Event
        /// <summary>
        /// Enter submits through the same path as the login button.
        /// </summary>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // 로그인 버튼 클릭 이벤트 구현
                    ButtonLogin_Click(this, new RoutedEventArgs());

                    e.Handled = true;
                }
            }
            catch { }
        }

        private void txtUserName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter or Tab moves focus to the password box and selects any existing password,
                // so typing replaces it.
                if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    txtPassword.Focus();
                    if (txtPassword.Password.Length > 0)
                    {
                        txtPassword.SelectAll();
                    }
                }
            }
            catch { }
        }

        private void txtServiceURL_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The URL box leads to the user name box in the same way.
                if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    txtUserName.Focus();
                    if (txtUserName.Text.Length > 0)
                    {
                        txtUserName.SelectAll();
                    }
                }
            }
            catch { }
        }
        #endregion
        #region Image Event
        /// <summary>
        /// Clicking the image inside a server entry's template removes that server. The list is
        /// then rebound and refreshed, and setComboItemSource resets the selection.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ServerInfo lServerInfo = (sender as Image).DataContext as ServerInfo;
            if (MainWindow.mConfigManager != null && ConfigManager.IsContainItem(MainWindow.mConfigManager.ServerList, lServerInfo, false))
            {
                MainWindow.mConfigManager.removeCofingItem(lServerInfo);
                cboServerList.ItemsSource = MainWindow.mConfigManager.ServerList;
                cboServerList.Items.Refresh();
                setComboItemSource();
            }
        }
        #endregion

        private String getWebqueryURL(String url)
        {
            try
            {
                if (-1 != url.ToLower().IndexOf("/servlet/webquery.maf"))
                {
                    return url;
                }
                if (url.EndsWith("/"))
                    return url + "servlet/Webquery.maf";
                else
                    return url + @"/servlet/Webquery.maf";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }

    /// <summary>
    /// Lets the server combo box draw its closed selection box and its drop-down entries with
    /// different templates. DropDownTemplate is used when the container sits inside a ComboBoxItem,
    /// which is an entry in the open list. SelectedTemplate is used for the closed box, whose
    /// content has no ComboBoxItem above it.
    /// </summary>
    public class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectedTemplate { get; set; }
        public DataTemplate DropDownTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ComboBoxItem elem = GetVisualParent<ComboBoxItem>(container);
            if (elem == null)
                return SelectedTemplate;

            return DropDownTemplate;
        }

        /// <summary>
        /// Walks up the visual tree starting from the object itself, so it returns the object when
        /// it is already a T. It returns null when no ancestor of type T exists or the object is
        /// not a DependencyObject.
        /// </summary>
        public static T GetVisualParent<T>(object childObject) where T : System.Windows.Media.Visual
        {
            DependencyObject child = childObject as DependencyObject;

            // iteratively traverse the visual tree
            while ((child != null) && !(child is T))
                child = System.Windows.Media.VisualTreeHelper.GetParent(child);

            return child as T;
        }
    }
}
