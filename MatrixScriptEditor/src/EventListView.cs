using System.Runtime.InteropServices;

namespace MatrixScriptEditor
{
    /// <summary>
    /// The editor's event list: the report editor's EventListView (the events of the API document).
    /// </summary>
    [ComVisible(false)]
    public class EventListView : MatrixReportEditor.EventListView
    {
    }
}
