using System;
using System.Diagnostics;
using iCANVAS.Common;
using IXRIRIA.ZENRELIO.Core.Util;

namespace iCANVAS.Dialog
{
    /// <summary>
    /// WM_COPYDATA bridge between the file dialog and the authority browser
    /// (iCANVAS.WebBrowser.exe) it starts. Commands travel as "command;value1&lt;@p@&gt;value2".
    /// </summary>
    public class RPCHelper
    {
        private const string BROWSER_PROCESS_NAME = "iCANVAS.WebBrowser";

        /// <summary>
        /// Raised when the browser reports that it closed.
        /// </summary>
        public event EventHandler OnClose;

        /// <summary>
        /// Sends the command to every running authority browser window.
        /// </summary>
        public void SendCommand(string cmd, object[] args)
        {
            try
            {
                string text = cmd + ";" + string.Join("<@p@>", args ?? new object[0]);
                WinAPI.COPYDATASTRUCT data = new WinAPI.COPYDATASTRUCT();
                data.lpData = text;
                data.cbData = (text.Length + 1) * 2;

                foreach (Process p in Process.GetProcessesByName(BROWSER_PROCESS_NAME))
                {
                    if (p.MainWindowHandle != IntPtr.Zero)
                        WinAPI.SendMessage(p.MainWindowHandle, WinAPI.WM_COPYDATA, 0, ref data);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("RPCHelper.SendCommand", ex);
            }
        }

        /// <summary>
        /// Runs a command received from the browser.
        /// </summary>
        public void ExecuteCommand(ExecuteCommandArgs args)
        {
            switch (args.Command)
            {
                case "Close":
                    if (OnClose != null) OnClose(this, EventArgs.Empty);
                    break;
            }
        }
    }
}
