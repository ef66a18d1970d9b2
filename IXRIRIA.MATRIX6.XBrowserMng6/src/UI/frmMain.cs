using System;
using System.Windows.Forms;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.XBrowserMng6.Model;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.XBrowserMng6.UI
{
    /// <summary>
    /// The shell's hidden main form: it owns the message loop and the local bridge (ServiceViewModel, the WebSocket/HTTP
    /// service of the browser pages) and creates the portal viewers (WidgetViewModel with its WPF ViewerWindow).
    /// In service mode (ServicePort set) it listens and waits for pages; otherwise it opens the viewer of its property.
    /// Outside the intranet mode, where Program runs the loop itself, the constructor runs the message loop, so the
    /// program's mutex is held while the shell lives. The SSL listener is not started: the certificate
    /// (Resources.localhost) and its password are not in the repository.
    /// </summary>
    public partial class frmMain : Form
    {
        private readonly MatrixProperty _property;
        private ServiceViewModel _service;

        public ServiceViewModel Service { get { return _service; } }

        public frmMain(MatrixProperty property)
        {
            _property = property;
            this.ShowInTaskbar = false;
            this.Opacity = 0;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Text = "XBrowserMng6";
            try
            {
                _service = new ServiceViewModel(this);
                if (0 < property.ServicePort)
                    _service.Listen(property.ServicePort);
                else
                {
                    // The portal of the command line: the shell ends with its window.
                    WidgetViewModel viewer = CreateViewer(new RFBArgument { Property = property }, true);
                    viewer.OnClosed += (s, e) => this.Close();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
            }

            if (property.AppInfo.ServiceType != enServiceType.UseIntranetInfo)
                Application.Run(this);
        }

        /// <summary>A viewer (portal window and its model) for the property the page or the command line sent.</summary>
        public WidgetViewModel CreateViewer(RFBArgument arg, bool isShow)
        {
            WidgetViewModel viewer = new WidgetViewModel(arg.Property, this);
            if (isShow)
                ShowViewer(viewer.ActiveWindow);
            return viewer;
        }

        public void ShowViewer(ViewerWindow wnd)
        {
            if (wnd == null) return;
            wnd.Show();
            wnd.Activate();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (_service != null)
            {
                _service.Dispose();
                _service = null;
            }
            base.OnFormClosed(e);
        }
    }
}
