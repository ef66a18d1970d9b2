using System;
using System.Runtime.InteropServices;

namespace MatrixReportEditor
{
    /// <summary>
    /// The API help topic asked for: the class (or event, enumeration) name, the member name ("" for
    /// the class itself) and which API, client or server, it belongs to.
    /// </summary>
    [ComVisible(false)]
    public class OnClassHelpArgs : EventArgs
    {
        public string ClassName { get; set; }
        public string MemberName { get; set; }
        public string Type { get; set; }
    }
}
