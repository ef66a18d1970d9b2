using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// A tab showing a server log file's text, read-only, with the editor's search and go-to-line.
    /// </summary>
    [ComVisible(false)]
    public class LogView : EditorBase
    {
        public LogView()
        {
            this.Editor.Document.ReadOnly = true;
            this.Editor.KeyDown += (sender, e) =>
            {
                if (e.KeyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)) NotifyShowFindAndReplaceWindowEvent();
                else if (e.KeyData == (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G)) ShowGoToLineWindow();
            };
        }
    }
}
