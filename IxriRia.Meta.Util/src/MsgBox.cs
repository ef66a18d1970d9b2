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

        public static void Error(string message, string detail, IWin32Window owner)
        {
            MessageBox.Show(owner, message + "\n" + detail, MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Error(System.Exception ex, IWin32Window owner)
        {
            MessageBox.Show(owner, ex.Message, MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Error(string message, IWin32Window owner)
        {
            MessageBox.Show(owner, message, MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Information(string message, IWin32Window owner)
        {
            MessageBox.Show(owner, message, MSG_TITLE_INFO, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>OK or Cancel.</summary>
        public static DialogResult Question(string message, IWin32Window owner)
        {
            return MessageBox.Show(owner, message, MSG_TITLE_QUEST, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
