using System;
using System.Reflection;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using IXRIRIA.Tests.QueryBuilder;
using MatrixScriptEditor;
using Xunit;

namespace IXRIRIA.Tests.Editors
{
    /// <summary>The editors' Ctrl shortcuts, as the keyboard hands them to the editor box: the key, then its character.</summary>
    [Collection("Diagram")]
    public class ShortcutKeyTests
    {
        [Fact]
        public void CtrlHOpensTheReplaceBarAndLeavesTheText()
        {
            using (Form page = new Form())
            {
                Editor editor = new Editor { Dock = DockStyle.Fill };
                page.Controls.Add(editor);
                page.Show();
                editor.setScript("qrs");
                SyntaxEditor text = Builder.Get<SyntaxEditor>(editor, "mEditor");
                text.Select(3, 0);
                Builder.Raise(text, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.H));
                // Ctrl+H gives the character '\b' (WM_CHAR), which the box takes as a backspace.
                var args = new object[] { Message.Create(text.Handle, 0x0102, (IntPtr)'\b', IntPtr.Zero) };
                text.GetType().GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(text, args);
                Assert.Equal(enSearchType.Replace, Builder.Get<UISearchBar>(editor, "uiSearchBar1").SearchType);
                Assert.Equal("qrs", editor.getScript());
            }
        }
    }
}
