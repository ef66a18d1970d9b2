using System;

namespace MatrixReportEditor
{
    /// <summary>
    /// Event data carrying SQL text and whether it is server script; the one-argument constructor
    /// leaves IsServerScript false.
    /// </summary>
    public class TableScriptClickEventArgs : EventArgs
    {
        private string mSQLText;
        private bool mIsServerScript;

        public TableScriptClickEventArgs(string text)
        {
            this.SQLText = text;
        }

        public TableScriptClickEventArgs(string text, bool isServerScript)
        {
            this.SQLText = text;
            this.IsServerScript = isServerScript;
        }

        public string SQLText { get => mSQLText; set => mSQLText = value; }
        public bool IsServerScript { get => mIsServerScript; set => mIsServerScript = value; }
    }
}
