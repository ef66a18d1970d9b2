using System;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// A server script the user asks the host to check: its text and the key of its tree node.
    /// </summary>
    [ComVisible(false)]
    public class ScriptCheckEventArgs : EventArgs
    {
        public ScriptCheckEventArgs(string scriptText, string key)
        {
            this.ScriptText = scriptText;
            this.Key = key;
        }

        public string ScriptText { get; set; }
        public string Key { get; set; }
    }
}
