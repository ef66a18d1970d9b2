/*
 * A dialog for editing the login window's server dictionary, which is keyed by server name. The
 * list box mirrors those names, and selecting one fills the two text boxes. Insert, update and
 * delete change the dictionary and the list together. OK persists through the login window and
 * hands back the selected name. Validation runs before any insert or update reaches the
 * dictionary.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX.MultiLanguagePack;

namespace IXRIRIA.MATRIX6.ExcelModule.UI.SKI
{
    /// <summary>
    /// Interaction logic for ServerSetWnd.xaml
    /// </summary>
    public partial class ServerSetWnd : Window
    {
        private LoginWindow _lgWin;
        private Rect _rcParent;
        private string _selItem;

        /// <summary>
        /// The parent's rectangle is kept so the dialog can center on it once its own size is
        /// known.
        /// </summary>
        public ServerSetWnd(LoginWindow parent, Rect rcParent, string selItem)
        {
            this.InitializeComponent();
            _lgWin = parent;
            _rcParent = rcParent;
            _selItem = selItem;
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            try
            {
                // Centers horizontally on the parent; e.g. a 800-wide parent at Left 100 and a
                // 400-wide dialog gives Left 300.
                Left = _rcParent.Left + ((_rcParent.Width - Width) / 2);
                // Centered vertically, then pushed 100 units lower.
                Top = _rcParent.Top + ((_rcParent.Height - Height) / 2) + 100;

                // Without a parent there is no dictionary, so the list stays empty.
                if (_lgWin == null) return;

                foreach (var item in _lgWin._ServerList)
                {
                    var newlb = new ListBoxItem();
                    newlb.Content = item.Value.ServerName;
                    int nIdx = ServerList.Items.Add(newlb);
                }

                // Preselects the first entry whose name equals the name passed in; an unmatched
                // name selects nothing.
                foreach (ListBoxItem item in ServerList.Items)
                {
                    if (object.Equals(item.Content, _selItem))
                    {
                        item.IsSelected = true;
                        break;
                    }
                }

                this.Title = LanguageManager.lblServerConfiguration;


            }
            catch (Exception ex)
            {

            }
        }

        private Boolean InvalidateServerInfo(string strServerName, string strServerURL, Boolean checkServerName)
        {
            // This URL check runs first, so an empty URL gets the wrong-URL message rather than
            // the empty-field one.
            if (!strServerURL.Contains("http://") && !strServerURL.Contains("https://"))
            {
                MessageBox.Show(LanguageManager.msgWrongURL, LanguageManager.lblAbout, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            if (String.IsNullOrEmpty(strServerName) || String.IsNullOrEmpty(strServerURL))
            {
                MessageBox.Show(LanguageManager.msgEmptyServerURL, LanguageManager.lblAbout, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Callers skip this check when the name is unchanged, so an entry doesn't collide with
            // itself.
            if (checkServerName)
            {
                if (_lgWin._ServerList.ContainsKey(strServerName))
                {
                    MessageBox.Show(LanguageManager.msgOverlapServerName, LanguageManager.lblAbout, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
            }

            return true;
        }

        private void btnInsert_Click(object sender, RoutedEventArgs e)
        {
            var strName = tbServerName.Text;
            var strURL = tbServerURL.Text;

            // The duplicate-name check matters because Dictionary.Add throws on an existing key.
            if (!InvalidateServerInfo(strName, strURL, true)) return;

            var newServer = new ServerModel();
            newServer.ServerURL = strURL;
            newServer.ServerName = strName;

            _lgWin._ServerList.Add(strName, newServer);

            var newlb = new ListBoxItem();
            newlb.Content = tbServerName.Text;
            int nIdex = ServerList.Items.Add(newlb);
            ServerList.SelectedIndex = nIdex;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IndexOf returns -1 when nothing is selected, which ends the method.
                int nIdex = ServerList.Items.IndexOf(ServerList.SelectedItem);
                if (nIdex < 0) return;

                var selectedItem = ((ListBoxItem)ServerList.SelectedItem).Content.ToString();

                // The list item's text is the dictionary key, so removing by name keeps both in
                // step.
                _lgWin._ServerList.Remove(selectedItem);

                ServerList.Items.RemoveAt(nIdex);
                tbServerURL.Text = "";
                tbServerName.Text = "";
            }

            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.LOG_EXECUTE_ERROR, ex.ToString());
            }

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty list may be confirmed, but a non-empty list needs a selection.
                if (ServerList.HasItems && ServerList.SelectedItem == null)
                {
                    MessageBox.Show(LanguageManager.msgSelectServer, LanguageManager.lblAbout, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Server info is written before the selection is recorded; if this throws, the
                // dialog stays open.
                _lgWin.WriteServerInfo();

                if (ServerList.SelectedItem != null)
                    _lgWin._selItems = ((ListBoxItem)ServerList.SelectedItem).Content.ToString();
                else
                    _lgWin._selItems = "";

                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.LOG_EXECUTE_ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// When the selection is cleared, e.g. after a delete, SelectedItem is null and the
        /// resulting exception is caught and logged.
        /// </summary>
        private void ServerList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var selectedItem = ((ListBoxItem)ServerList.SelectedItem).Content.ToString();
                tbServerURL.Text = _lgWin._ServerList[selectedItem].ServerURL;
                tbServerName.Text = _lgWin._ServerList[selectedItem].ServerName;
            }

            catch(Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.LOG_EXECUTE_ERROR, ex.ToString());
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var strName = tbServerName.Text;
                var strURL = tbServerURL.Text;

                var selectedItem = ((ListBoxItem)ServerList.SelectedItem).Content.ToString();

                // Renaming "A" to "B" checks that "B" is free; keeping "A" skips that check.
                if (!InvalidateServerInfo(strName, strURL, !object.Equals(strName, selectedItem))) return;

                // The entry is removed and re-added, not edited, because a rename changes the
                // dictionary key.
                _lgWin._ServerList.Remove(selectedItem);

                var newServer = new ServerModel();
                newServer.ServerName = strName;
                newServer.ServerURL = strURL;

                _lgWin._ServerList.Add(strName, newServer);

                ((ListBoxItem)ServerList.SelectedItem).Content = strName;
            }

            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.LOG_EXECUTE_ERROR, ex.ToString());
            }
        }
    }
}
