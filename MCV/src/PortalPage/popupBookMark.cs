/*
 * Shows the portal's bookmark page for a report in a WebBrowser form and lets that page close the
 * form through script. Both data constructors first run the default constructor, which builds and
 * centers the form, then install a BookMarkScript as ObjectForScripting and navigate. One gets a
 * token from SimpleSSOClient and takes the URL from the document's settings; the other is given a
 * token, base URL and report code directly. Without a token the form navigates nowhere and closes
 * itself once it is shown.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

using MCV.Common;
using MCV.Model;
using MCV.Properties;
using IXRIRIA.ZENRELIO.Core.Util;

namespace MCV.PortalPage
{
    /// <summary>
    /// ブックマーク
    /// </summary>
    public partial class popupBookMark : Form
    {
        private Document mDocument;

        public popupBookMark()
        {
            InitializeComponent();

            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="doc">Document</param>
        public popupBookMark(Document doc):this()
        {
            mDocument = doc;

            // The script object is set before navigation so the page can reach Close through
            // window.external from its first script.
            this.webBrowser1.ObjectForScripting = new BookMarkScript(this);
            intPage();
        }

        /// <summary>
        /// ポータルURL直接指定用コンストラクタ
        /// </summary>
        public popupBookMark(string token, string baseUrl, string reportCode)
            : this()
        {

            this.webBrowser1.ObjectForScripting = new BookMarkScript(this);
            intPage(token, baseUrl, reportCode);
        }


        /// <summary>
        /// ページ初期化
        /// </summary>
        private void intPage()
        {
            //登録URL取得
            string token = SimpleSSOClient.getSSOToken(mDocument);
            // With an empty token no page is loaded; a Shown handler closes the form right after
            // it first appears.
            if (!string.IsNullOrEmpty(token))
            {
                string url = mDocument.Setting.getBookMarkURL(token);
                this.webBrowser1.Navigate(url, false);
            }
            else this.Shown += (s, e) => this.Close();
        }

        /// <summary>
        /// ページ初期化
        /// </summary>
        private void intPage(string token ,string baseUrl ,string reportCode)
        {
            //登録URL取得
            if (!string.IsNullOrEmpty(token))
            {
                // Only the token is URL-encoded, and reportCode goes into the id parameter as
                // given, so it must already be URL-safe.
                string url = string.Format(baseUrl + "/portal/interface/popupBookmark.jsp?token={0}&id={1}" 
                        ,System.Web.HttpUtility.UrlEncode(token), reportCode);
                this.webBrowser1.Navigate(url, false);
            }
            else this.Shown += (s, e) => this.Close();
        }
    }

    /// <summary>
    /// ComVisible lets the WebBrowser expose this object to page script as window.external.
    /// </summary>
    [ComVisibleAttribute(true)]
    public class BookMarkScript
    {
        private popupBookMark mForm;
        public BookMarkScript(popupBookMark form)
        {
            mForm = form;
        }
        /// <summary>
        /// ブックマーク画面を閉じるコマンドCloseを定義する。
        /// </summary>
        public void Close() 
        {
            // Runs when page script calls window.external.Close() and closes the owning form.
            mForm.Close();
        }
    }
}
