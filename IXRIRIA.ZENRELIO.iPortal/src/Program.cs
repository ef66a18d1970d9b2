using System;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.iPortal.Model;

namespace IXRIRIA.ZENRELIO.iPortal
{
    static class Program
    {
        /// <summary>
        /// With no argument the portal starts from App.config (BaseURL, StartURL, Title). A popup page
        /// relaunches the exe with "baseURL|url|Base64(user)|" (frmMain._nativeBrowser_NewWindow).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (0 < args.Length)
            {
                string[] param = args[0].Split('|');
                PortalModel model = new PortalModel();
                model.BaseURL = param[0];
                model.StartURL = param[1];
                model.UserCode = MTXEncoder.Decrypt(enEncodeType.Base64, param[2]);
                Application.Run(new frmMain(model));
            }
            else Application.Run(new frmMain());
        }
    }
}
