using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core.Util;
using Xunit;

namespace IXRIRIA.Tests.Trace
{
    [Collection("Trace")]
    public class PipeTraceTests
    {
        /// <summary>
        /// PipeTrace sends only while a process named i-CHECK5 runs; under Mono the tool's process is
        /// named after the runtime, so a process of that name is started beside the window that listens.
        /// </summary>
        static Process StartProcessNamedAsTheTool()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "i-CHECK5");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Copy("/bin/sleep", file);
            Process tool = Process.Start(file, "60");
            Assert.True(TraceWindow.WaitFor(() => Process.GetProcessesByName("i-CHECK5").Any(p => p.Id == tool.Id)));
            return tool;
        }

        /// <summary>
        /// Sends one trace and waits until the list has the given number of rows. The listener takes one
        /// message per connection and then opens the pipe anew; under Mono a message that comes in
        /// between (e.g. right after another program's trace) is lost, so a missing one is sent again.
        /// PipeTrace's sender finishes its round after the message it sent: a message queued before
        /// that waits for the next one, so each is sent a moment after the one before.
        /// </summary>
        static bool Send(ListView list, string message, int rows)
        {
            TraceWindow.WaitFor(() => false, 1);
            if (rows == list.Items.Count)
            {
                // A trace that must not be listed: it has had its time when nothing came.
                PipeTrace.SendMessageAsync(message);
                return !TraceWindow.WaitFor(() => list.Items.Count != rows, 3);
            }
            for (int attempt = 0; attempt < 3; attempt++)
            {
                PipeTrace.SendMessageAsync(message);
                if (TraceWindow.WaitFor(() => list.Items.Count == rows, 5))
                    return true;
            }
            return false;
        }

        [Fact]
        public void TracesSentThroughThePipeAreListedFilteredStoppedAndCleared()
        {
            Process tool = StartProcessNamedAsTheTool();
            try
            {
                using (var window = new TraceWindow())
                {
                    ListView list = window.List;
                    Assert.True(Send(list, "<@>MTX<@>SQL\tQueryEditor\tselect 1 from dual", 1));
                    Assert.True(Send(list, "<@>MTX<@>ERR\tViewer\tconnection lost", 2));
                    Assert.Equal(new[] { "1", "QueryEditor", "SQL", "select 1 from dual" }, new[] { 0, 2, 3, 4 }.Select(i => list.Items[0].SubItems[i].Text));
                    Assert.Equal("ERR", list.Items[1].SubItems[3].Text);

                    // With the SQL filter off, SQL traces are left out; ERR ones still come.
                    window.Get<ToolStripMenuItem>("mnuSQL").Checked = false;
                    Assert.True(Send(list, "<@>MTX<@>SQL\tQueryEditor\tselect 2 from dual", 2));
                    Assert.True(Send(list, "<@>MTX<@>ERR\tViewer\tsecond error", 3));
                    Assert.Equal("second error", list.Items[2].SubItems[4].Text);

                    window.Click("mnuStop");
                    Assert.True(Send(list, "<@>MTX<@>ERR\tViewer\twhile stopped", 3));
                    window.Click("mnuStop");
                    Assert.True(Send(list, "<@>MTX<@>ERR\tViewer\tstarted again", 4));
                    Assert.Equal("started again", list.Items[3].SubItems[4].Text);

                    window.Click("mnuClear");
                    Assert.Empty(list.Items);
                }
            }
            finally
            {
                tool.Kill();
            }
        }
    }
}
