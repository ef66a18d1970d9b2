using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using iCANVAS.Common;
using Xunit;

namespace IXRIRIA.Tests.iCANVAS
{
    public class CommonTests
    {
        [Fact]
        public void ConfigManagerSavesAndReadsBackTheServersAndSettings()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            ConfigManager cm = new ConfigManager() { ConfigPath = dir };
            cm.addConfigItem(new ServerInfo() { ContextURL = "http://127.0.0.1:1/matrix", Name = "local", Tag = "ServerInfo" });
            cm.addConfigItem(new ServerInfo() { ContextURL = "http://127.0.0.1:1/matrix/", Name = "same", Tag = "ServerInfo" });
            cm.addConfigItem(new ServerInfo() { ContextURL = "http://127.0.0.1:2/matrix", Name = "other", Tag = "Other" });
            cm.LanguageCode = "jp";
            cm.ExecuteRecortCount = 900;
            cm.ExecuteRecortCountMaximun = 700;
            cm.Save();

            cm.LanguageCode = "en";
            cm.ExecuteRecortCount = 0;
            ConfigManager read = new ConfigManager() { ConfigPath = dir };
            read.Read();

            // The trailing slash makes no second entry, an entry of another tag is not kept.
            Assert.Single(read.ServerList);
            Assert.Equal("local", read.ServerList[0].Name);
            Assert.Equal("same", read.LastSelectedServer.Name);
            Assert.Equal("jp", read.LanguageCode);
            Assert.Equal(700, ConfigManager.DefaultMaxRecordCount);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RemovingTheSelectedServerSelectsTheFirstOneLeft()
        {
            ConfigManager cm = new ConfigManager();
            cm.addConfigItem(new ServerInfo() { ContextURL = "http://127.0.0.1:1/matrix", Name = "first", Tag = "ServerInfo" });
            cm.addConfigItem(new ServerInfo() { ContextURL = "http://127.0.0.1:2/matrix", Name = "second", Tag = "ServerInfo" });
            cm.LastSelectedServer = cm.ServerList[0];

            cm.removeCofingItem(cm.ServerList[0]);
            Assert.Equal("second", cm.LastSelectedServer.Name);
            cm.removeCofingItem(cm.ServerList[0]);
            Assert.Null(cm.LastSelectedServer);
        }

        class Lines : TraceListener
        {
            public readonly List<string> Written = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { lock (Written) Written.Add(message); }
        }

        [Fact]
        public void LogManagerSplitsLongLinesIntoKeyedPieces()
        {
            Lines lines = new Lines();
            System.Diagnostics.Trace.Listeners.Add(lines);
            try
            {
                LogManager.WriteLog(enDebugType.SQL, "Query", new string('x', 8000));
                for (int i = 0; i < 100 && !lines.Written.Exists(l => l.EndsWith("<@EOF@>")); i++) Thread.Sleep(50);
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(lines);
            }
            List<string> pieces = lines.Written.FindAll(l => l.StartsWith("<@S@>"));
            string key = pieces[0].Substring(0, pieces[0].IndexOf("<@E@>") + 5);
            Assert.Equal(4, pieces.Count);
            Assert.True(pieces.TrueForAll(l => l.StartsWith(key)));
            Assert.StartsWith(key + "<@>MTX<@>SQL\ti-AUD\t[", pieces[0]);
            Assert.Equal(key + "<@EOF@>", pieces[3]);
        }
    }
}
