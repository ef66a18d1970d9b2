using System;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// The condition popup of a report (the server's condition page, MatrixProperty.ConditionPoupURL)
    /// before a refresh: the page reaches the add-in through window.external and ends with OK or
    /// Cancel; after OK the refresh goes on through the given action when it is to continue.
    /// </summary>
    public class frmConditionContainer : Form
    {
        private readonly AddinModule _module;
        private readonly Action _afterAction;
        private readonly Func<bool> _isContinue;
        private readonly WebBrowser _browser = new WebBrowser { Dock = DockStyle.Fill };

        public frmConditionContainer(AddinModule module, string url, Action afterAction = null, Func<bool> isContinue = null)
        {
            _module = module;
            _afterAction = afterAction;
            _isContinue = isContinue;
            Width = 800;
            Height = 600;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(_browser);
            _browser.ObjectForScripting = module;
            _browser.Navigate(url);
        }

        /// <summary>
        /// Shows the popup over the given window and returns how it ended; after OK the action runs
        /// when the refresh is to continue (isContinue says so: the after-condition macro, the DB filter conditions).
        /// </summary>
        public DialogResult ShowCondition(int hwndOwner)
        {
            var result = ShowDialog(new Win32Window((IntPtr)hwndOwner));
            if (result == DialogResult.OK && _isContinue != null && _isContinue() && _afterAction != null) _afterAction();
            return result;
        }

        private class Win32Window : IWin32Window
        {
            public Win32Window(IntPtr handle) { Handle = handle; }
            public IntPtr Handle { get; private set; }
        }
    }
}
