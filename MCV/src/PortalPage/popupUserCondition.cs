/*
 * Shows the portal's user-condition page in a WebBrowser form and exposes the document to that
 * page through script. The constructor that takes a Document builds and centers the form, installs
 * a UserConditionScript as ObjectForScripting, then gets an SSO token and navigates to the
 * user-condition URL from the settings. With no token the form closes itself once it is shown.
 * Page script can then call Close to dismiss the form or getCondition to read the document's
 * user-condition text.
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
    /// ユーザー条件
    /// </summary>
    public partial class popupUserCondition : Form
    {
        private Document mDocument;

        public popupUserCondition()
        {
            InitializeComponent();

            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="doc">Document</param>
        public popupUserCondition(Document doc)
            : this()
        {

            mDocument = doc;
            // The script object gets the same Document, so getCondition reads it when the page
            // calls, not when the form is built.
            this.webBrowser1.ObjectForScripting = new UserConditionScript(this, mDocument);
            intPage();
        }
        /// <summary>
        /// ページ初期化
        /// </summary>
        private void intPage()
        {
            //コンテンツURL取得
            string token = SimpleSSOClient.getSSOToken(mDocument);
            // With an empty token no page is loaded; a Shown handler closes the form right after
            // it first appears.
            if (!string.IsNullOrEmpty(token))
            {
                string url = mDocument.Setting.getUserConditionURL(token);
                this.webBrowser1.Navigate(url, false);
            }
            else this.Shown += (s, e) => this.Close();
        }

    }

    /// <summary>
    /// ComVisible lets the WebBrowser expose this object to page script as window.external.
    /// </summary>
    [ComVisibleAttribute(true)]
    public class UserConditionScript
    {
        private popupUserCondition mForm;
        private Document mDocument;

        public UserConditionScript(popupUserCondition form, Document doc)
        {
            mForm = form;
            mDocument = doc;
        }
        /// <summary>
        /// User Click Close button
        /// </summary>
        public void Close()
        {
            mForm.Close();
        }

        /// <summary>
        /// Portal Call Client Function 
        /// </summary>
        /// <returns> User Condition Full Text </returns>
        public string getCondition()
        {
            return mDocument.getUserCondition();
        }
    }
}
