using System.Windows.Forms;

namespace QueryBuilderControl
{
    /// <summary>The builder's message boxes: an error with its detail under it, and a plain message.</summary>
    public static class MessageBoxEx
    {
        public static DialogResult ShowError(IWin32Window owner, string message, string detail)
        {
            string text = string.IsNullOrEmpty(detail) ? message : message + "\r\n\r\n" + detail;
            return MessageBox.Show(owner, text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
