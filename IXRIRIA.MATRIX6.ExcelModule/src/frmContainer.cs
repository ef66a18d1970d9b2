/*
 * WinForms dialog that hosts either a web page in the WebBrowser or a WPF control in an
 * ElementHost, chosen by constructor. For hosted controls, the control's OnShowState and OnClose
 * events drive showing, hiding and closing the form. Show records the owner handle and opens the
 * form modally; the form is made topmost when activated and loses that when deactivated, and
 * Escape closes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.ExcelModule.UI;
namespace IXRIRIA.MATRIX6.ExcelModule
{
    public partial class frmContainer : Form
    {
        /// <summary>
        /// Caller-supplied host used by the four-argument constructor; it is added to Controls
        /// there and removed again when the form closes.
        /// </summary>
        ElementHost _elWindow;

        public frmContainer()
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
        }

        public frmContainer(string url, AddinModule addin):this()
        {
            Width = 1024;
            Height = 768;
            MaximizeBox = true;
            WindowState = FormWindowState.Normal;

            elHost.Visible = false;
            wbrowser.Visible = true;
            // The add-in object becomes window.external for script on the loaded page.
            wbrowser.ObjectForScripting = addin;
            wbrowser.Navigate(url);
        }

        public frmContainer(IUIControl ctrl):this()
        {
            // The control must also be a WPF UIElement, or this cast throws.
            elHost.Child = (System.Windows.UIElement)ctrl;
            ctrl.Container = this;
            ctrl.OnShowState += new EventHandler<UIResultArgs>(ctrl_OnShowState);
            ctrl.OnClose += new EventHandler<UIResultArgs>(ctrl_OnClose);
            
            FormBorderStyle = FormBorderStyle.Sizable;
        }

        public frmContainer(IUIControl ctrl, ElementHost elhost):this()
        {
            // The built-in host is hidden and the caller's host fills the form instead; the
            // control is not set as its child here.
            elHost.Visible = false;
            _elWindow = elhost;
            this.Controls.Add(_elWindow);
            elhost.Dock = DockStyle.Fill;
            ctrl.Container = this;
            ctrl.OnShowState += new EventHandler<UIResultArgs>(ctrl_OnShowState);
            ctrl.OnClose += new EventHandler<UIResultArgs>(ctrl_OnClose);
            FormBorderStyle = FormBorderStyle.Sizable;
        }

        private void ctrl_OnShowState(object sender, UIResultArgs e)
        {
            if (e.IsShow)
            {
                // Reopens through Show, which calls ShowDialog and so blocks until the form is
                // closed again.
                Show(_hwndOwner, false);
            }
            else
                this.Hide();
        }

        private void ctrl_OnClose(object sender, UIResultArgs e)
        {
            this.Close();
        }
        IntPtr _hwndOwner;
        public void Show(IntPtr hwndOwner,bool topMost = true)
        {
            _hwndOwner = hwndOwner;
            if (topMost)
                TopMost = true;
            TopMost = true;
            this.ShowDialog();
        }

        private void frmContainer_Shown(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception exp)
            {
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Trap, exp.ToString());
            }
        }

        private void frmContainer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaching the child releases the WPF control from the built-in host when the form
            // closes.
            if (null != elHost.Child)
                elHost.Child = null;
            this.Controls.Remove(_elWindow);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is handled before any child control sees it and closes the form.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        CreateParams _createParams = new CreateParams();
        protected override CreateParams CreateParams
        {
            get
            {
                _createParams = base.CreateParams;
                return _createParams;
            }
        }

        private void frmContainer_Activated(object sender, EventArgs e)
        {
            TopMost = true;
        }

        private void frmContainer_Deactivate(object sender, EventArgs e)
        {
            TopMost = false;
        }
    }
}
