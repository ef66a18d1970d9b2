using System;
using System.Threading;
using IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Shell;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.XBrowserMng6.Helper
{
    /// <summary>
    /// Reads, beside the Excel start, the repository item the shell opens first: the user's start screen when one is
    /// set (Program.GetDefaultScreenInfo), else the property's InitUrl. OnComplete is raised when it is known.
    /// </summary>
    public class RepositoryHelper
    {
        private readonly MatrixProperty _property;

        public ShellItem DefaultItem { get; private set; }

        public event EventHandler<RFBArgument> OnComplete;

        public RepositoryHelper(MatrixProperty property)
        {
            _property = property;
        }

        /// <summary>True when the user has a start screen for this server.</summary>
        public static bool IsDefaultScreen(MatrixProperty property)
        {
            return !string.IsNullOrEmpty(Program.GetDefaultScreenInfo(property, "ReportCode", true));
        }

        public void Start()
        {
            Thread thd = new Thread(new ThreadStart(() =>
            {
                try
                {
                    string code = IsDefaultScreen(_property) ? Program.GetDefaultScreenInfo(_property, "ReportCode", true) : _property.InitUrl;
                    if (!string.IsNullOrEmpty(code))
                        DefaultItem = new ShellModel(_property.ServerURL, _property.UserCode, "IB").GetFileInfo(code);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("XBrowserMng6", MTXTrace.enDebugType.Error, ex.ToString());
                }
                if (OnComplete != null)
                    OnComplete(this, new RFBArgument { Property = _property, Tag = DefaultItem == null ? null : DefaultItem.Code });
            }));
            thd.IsBackground = true;
            thd.Start();
        }
    }
}
