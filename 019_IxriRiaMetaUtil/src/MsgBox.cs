using System.Windows.Forms;

namespace IxriRia.Meta.Util
{
    /// <summary>The designer's message boxes, under the titles the application sets.</summary>
    public static class MsgBox
    {
        public static string MSG_TITLE_ERROR = "";
        public static string MSG_TITLE_INFO = "";
        public static string MSG_TITLE_QUEST = "";
        public static string MSG_TITLE_WARN = "";

        public static void Error(string message, string detail)
        {
            MessageBox.Show(message + "\n" + detail, MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
