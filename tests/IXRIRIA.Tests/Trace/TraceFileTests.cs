using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IXRIRIA.Tests.Trace
{
    [Collection("Trace")]
    public class TraceFileTests
    {
        [Fact]
        public void TheTraceIsSavedOpenedAgainShownInDetailAndSearched()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
            using (var window = new TraceWindow())
            {
                ListView list = window.List;
                window.Main.AppendText(0, "<@>MTX<@>ERR\tViewer\tconnection\tlost◐KEY1◑ at open");
                window.Main.AppendText(0, "<@>MTX<@>DBG\tDesigner\tsheet loaded");
                Assert.Equal(2, list.Items.Count);

                TraceWindow.Answer(file);
                window.Click("mnuSaveAs");
                string[] lines = File.ReadAllLines(file);
                Assert.Equal(2, lines.Length);
                // seq, seq again, time, module, type, info; a tab inside the info becomes four spaces.
                Assert.Equal(new[] { "1", "1", "Viewer", "ERR", "connection    lost◐KEY1◑ at open" }, lines[0].Split('\t').Where((f, i) => i != 2));

                window.Click("mnuClear");
                TraceWindow.Answer(file);
                window.Click("mnuOpen");
                Assert.Equal(new[] { "Viewer", "Designer" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
                Assert.Equal("DBG", list.Items[1].SubItems[3].Text);

                // The detail view shows the text up to the ◐...◑ key.
                list.Items[0].Selected = true;
                window.Call("ShowDetail");
                Assert.Equal("connection    lost", window.Get<RichTextBox>("txtDetailView").Text);

                // The keyword search (Ctrl+F): the rows holding the keyword are marked.
                TraceWindow.Answer(null, dialog =>
                {
                    ((PeldeVia.UI.frmSearch)dialog).KeyWord = "sheet";
                    dialog.AcceptButton.PerformClick();
                });
                window.Call("fnKeywordSearch");
                Assert.Equal(new[] { Color.White, Color.SpringGreen }, list.Items.Cast<ListViewItem>().Select(i => i.BackColor));
            }
            File.Delete(file);
        }
    }
}
