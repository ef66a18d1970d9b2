/*
 * Starts the application. With exactly two numeric arguments, a parent process ID and an app type,
 * it opens frmBrowser and runs it; otherwise it writes a debug trace instead.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace IXRIRIA.MATRIX6.MXAppHelper
{
    class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
       
        [STAThread]       
        static void Main(string[] args)
        {
            frmBrowser frmBro = null;
            try
            {
                if (args.Length == 2)
                {
                    // Non-numeric or out-of-range text such as "abc" makes Convert.ToInt32 throw,
                    // and the catch below logs it.
                    int nParantProcessID = Convert.ToInt32(args[0]);
                    int nAppType = Convert.ToInt32(args[1]);
                    frmBro = new frmBrowser(nParantProcessID, nAppType);
                    // Blocks here until the form closes, then Main returns.
                    System.Windows.Forms.Application.Run(frmBro);
                }
                else
                {
                    IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, "Input Parameters");
                }
            }
            catch (Exception expEx)
            {
                IXRIRIA.ZENRELIO.Core.Util.MTXTrace.WriteLog(Common.ModuleName, ZENRELIO.Core.Util.MTXTrace.enDebugType.Debug, expEx.ToString());
            }
        }
    }
}
