using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using Xunit;

namespace IXRIRIA.Tests.Core
{
    public class MTXTraceTests
    {
        class Lines : TraceListener
        {
            public readonly List<string> Written = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { lock (Written) Written.Add(message); }
        }

        /// <summary>
        /// A line read as the trace tool reads it (042 frmMain.AppendText): after "&lt;@&gt;MTX&lt;@&gt;" the type up to
        /// a tab, the module up to the next tab, the text after it; null for a line the tool leaves out.
        /// </summary>
        static string[] AsTheToolReadsIt(string text)
        {
            int start = "<@>MTX<@>".Length;
            if (!text.StartsWith("<@>MTX<@>")) return null;
            int pos = text.IndexOf("\t", start);
            int lastPos = text.IndexOf("\t", pos + 1);
            return new[] { text.Substring(start, pos - start), text.Substring(pos + 1, lastPos - pos - 1), text.Substring(lastPos + 1) };
        }

        /// <summary>
        /// The SQL trace of a query, a warning, an error and a performance line come in the tool's form, with types
        /// of the five it lists (DBG, PER, ERR, ENV, SQL).
        /// </summary>
        [Fact]
        public void TracesComeInTheTraceToolsFormWithItsTypes()
        {
            string sql = "SELECT '" + Guid.NewGuid().ToString("N") + "' FROM DUAL";
            var lines = new Lines();
            System.Diagnostics.Trace.Listeners.Add(lines);
            try
            {
                DataSourceBase conn = DataSourceFactory.getConnection("http://127.0.0.1:9/matrix/servlet/Webquery.maf");
                conn.ModuleName = "QueryEditor";
                conn.Execute("SALES", sql, null, 0);
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.Warn, "login\t" + sql);
                MTXTrace.WriteLog("i-MATRIX.ExcelModule", MTXTrace.enDebugType.ERROR, new Exception(sql));
                MTXTrace.WritePerfLog("i-MATRIX", "R1", "#OPEN_START# {0}", sql);
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(lines);
            }

            List<string[]> read;
            lock (lines.Written) read = lines.Written.Where(l => l.Contains(sql)).Select(AsTheToolReadsIt).ToList();
            Assert.Equal(new[] { "SQL", "DBG", "ERR", "PER" }, read.Select(r => r[0]));
            Assert.Equal(new[] { "QueryEditor", "i-MATRIX.ExcelModule", "i-MATRIX.ExcelModule", "i-MATRIX" }, read.Select(r => r[1]));
            Assert.Equal("Execute Connection Code : SALES\n SQL : " + sql, read[0][2]);
            Assert.Equal("login\t" + sql, read[1][2]);
            Assert.Equal("[R1] #OPEN_START# " + sql, read[3][2]);
        }
    }
}
