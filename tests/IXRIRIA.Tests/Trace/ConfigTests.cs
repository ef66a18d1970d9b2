using System.IO;
using System.Windows.Forms;
using IXRIRIA.Trace;
using Xunit;

namespace IXRIRIA.Tests.Trace
{
    [Collection("Trace")]
    public class ConfigTests
    {
        [Fact]
        public void TheConfigurationIsWrittenReadAndShownByTheWindow()
        {
            var config = new ConfigHelper();
            File.Delete(config.GetConfigPath());
            config.Read();
            // Defaults when there is no file.
            Assert.True(config.SQL && config.Error && config.Debug && !config.Performance);
            Assert.Equal("http://127.0.0.1:9090/matrix/", config.ServerPath);

            config.SQL = false;
            config.Performance = true;
            config.ServerPath = "http://127.0.0.1:7070/matrix";
            config.LimitRows = 50;
            config.Save();
            var read = new ConfigHelper();
            read.Read();
            Assert.False(read.SQL);
            Assert.True(read.Performance);
            Assert.Equal("http://127.0.0.1:7070/matrix", read.ServerPath);
            Assert.Equal(50, read.LimitRows);

            // The window starts with it; a filter change is saved at once.
            var main = new frmMain();
            main.Show();
            Application.DoEvents();
            var window = typeof(frmMain);
            System.Func<string, object> field = name => window.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(main);
            Assert.False(((ToolStripMenuItem)field("mnuSQL")).Checked);
            Assert.Equal("http://127.0.0.1:7070/matrix", ((TextBox)field("tbxServiceURL")).Text);
            Assert.Equal(50, ((NumericUpDown)field("numberLimitRows")).Value);
            ((ToolStripMenuItem)field("mnuError")).Checked = false;
            read.Read();
            Assert.False(read.Error);
            main.Dispose();
            File.Delete(config.GetConfigPath());
        }
    }
}
