using System;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// Carries the status line text an editor reports.
    /// </summary>
    [ComVisible(false)]
    public class OnEditorStatusChangeArgs : EventArgs
    {
        public OnEditorStatusChangeArgs(string status)
        {
            this.Status = status;
        }

        public string Status { get; set; }
    }
}
