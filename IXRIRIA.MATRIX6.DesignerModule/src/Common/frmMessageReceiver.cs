/*
 * Receives text commands sent from another window through WM_COPYDATA and republishes them as the
 * OnExecuteCommand event. WndProc unpacks each such message into a command name and a parameter
 * list and wraps them in ExecuteCommandArgs. It passes them through ExecuteCommand to
 * RaiseOnExecuteCommand, which calls the subscribers. Parsing and handler failures are caught, so
 * no exception leaves the message loop; handler failures are logged.
 */
using System;
using IXRIRIA.MATRIX6.DesignerModule.Plugin;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using System.ComponentModel;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public class frmMessageReceiver : System.Windows.Forms.Form
    {
        #region Property

        public PluginModel CurrentPluginModel { get; set; }

        #endregion

        public delegate void OnExecuteCommandDel(ExecuteCommandArgs args);
        /// <summary>
        /// OnExecuteCommand : 커맨드 실행 Event
        /// </summary>
        /// <param name="args"></param>
        public event OnExecuteCommandDel OnExecuteCommand;

        /// <summary>
        /// OnExecuteCommand 인벤트를 발생시킴
        /// </summary>
        /// <param name="args"></param>
        public void RaiseOnExecuteCommand(ExecuteCommandArgs args)
        {
            try
            {                
                // Subscribers run synchronously on the thread pumping this form's messages, and an
                // exception from any of them is logged here instead of reaching WndProc.
                if (OnExecuteCommand != null)
                    OnExecuteCommand(args);

            }
            catch (Exception logEx)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, logEx.ToString());
            }
        }

        private System.ComponentModel.IContainer components = null;

        public frmMessageReceiver()
        {
            InitializeComponent();
        }

        protected override void WndProc(ref Message m)
        {
            try
            {
                switch (m.Msg)
                {
                    case WinAPI.WM_COPYDATA:
                        try
                        {
                            WinAPI.COPYDATASTRUCT cds =
                                (WinAPI.COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(WinAPI.COPYDATASTRUCT));
                            // cbData counts bytes while the string holds two-byte UTF-16
                            // characters, so halving it gives the character count: 20 bytes keep
                            // the first 10 characters.
                            string sData = cds.lpData.Substring(0, cds.cbData / 2);
                            MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Verbose, sData);

                            // The payload is expected as the command name, a semicolon, then
                            // parameters: "Open;a<@p@>b" yields command "Open" with parameters "a"
                            // and "b". A message with no semicolon, or one at index 0, is logged
                            // but dispatched nowhere.
                            int i = sData.IndexOf(";");
                            if (0 < i)
                            {
                                string cmd = sData.Substring(0, i);
                                // StringSplitOptions.None keeps empty entries, so "Cmd;" still
                                // yields one empty parameter and positions stay stable.
                                string[] parms = sData.Substring(i + 1).Split(new string[] { "<@p@>" }, StringSplitOptions.None);

                                ExecuteCommandArgs exeArgs = new ExecuteCommandArgs(cmd, parms);
                                
                                this.ExecuteCommand(exeArgs);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // WM_COPYDATA is consumed here and not passed to base.WndProc; every other
                        // message takes the default path.
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ExecuteCommand(ExecuteCommandArgs args)
        {
            try
            {
                RaiseOnExecuteCommand(args);
            }
            catch (Exception e)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, e.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmMessageReceiver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 70);
            this.Name = "frmMessageReceiver";
            this.Text = "frmMessageReceiver";
            this.ResumeLayout(false);

        }
    }
}
