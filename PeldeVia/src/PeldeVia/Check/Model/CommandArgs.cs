using System;
using IXRIRIA.Trace;

namespace PeldeVia.Check.Model
{
    /// <summary>
    /// A command the check page sends through BrowserBroker, and the outcome frmBrowser hands back.
    /// </summary>
    public class CommandArgs : EventArgs
    {
        public CommandArgs()
        {
        }

        public CommandArgs(enChkCommand command, string code, string message)
        {
            Command = command;
            Code = code;
            Message = message;
        }

        public enChkCommand Command { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public bool Result { get; set; }
        public enModuleType Module { get; set; }
        public string ErrorCode { get; set; }
        public enCheckStep CheckStep { get; set; }
    }
}
