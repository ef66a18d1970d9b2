extern alias designer;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using IXRIRIA.ZENRELIO.Core.Data;
using designer::IXRIRIA.MATRIX6.DesignerModule.Cache;
using designer::IXRIRIA.MATRIX6.DesignerModule.Collection;
using designer::IXRIRIA.MATRIX6.DesignerModule.Helpe;
using designer::IXRIRIA.MATRIX6.DesignerModule.Helper;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using DesignerUtil = designer::IXRIRIA.MATRIX6.DesignerModule.Common.Util;

namespace IXRIRIA.Tests.Designer
{
    /// <summary>The designer's local state: report cache file, recent files, book and dataset XML, parameter parsing, window limit.</summary>
    public class DesignerStateTests
    {
        [Fact]
        public void ReportCacheIsWrittenToCacheinfoXmlAndReadBack()
        {
            string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "work");
            Directory.CreateDirectory(work);
            var property = new MatrixProperty { WorkPath = work, BaseURL = "http://127.0.0.1:1/matrix", UserCode = "admin" };
            var saved = new DateTime(2024, 1, 2, 3, 4, 5);

            var cache = new ReportCacheModel(property);
            cache.Caches["R001"] = new ReportCacheItem { Code = "R001", Name = "Sales", LastUpdateDate = saved, UseCache = true };
            cache.SaveCaches();
            Assert.True(File.Exists(cache.CacheFilePath));
            Assert.EndsWith("cacheinfo.xml", cache.CacheFilePath);

            var reread = new ReportCacheModel(property);
            reread.LoadCaches();
            Assert.Equal("Sales", reread.Caches["R001"].Name);
            Assert.False(reread.GetCache("R001", saved).IsCacheExpired);
            Assert.True(reread.GetCache("R001", saved.AddMinutes(1)).IsCacheExpired);

            // Another user of the same server has a cache folder of its own.
            var other = new ReportCacheModel(new MatrixProperty { WorkPath = work, BaseURL = property.BaseURL, UserCode = "other" });
            other.LoadCaches();
            Assert.Empty(other.Caches);
        }

        [Fact]
        public void RecentFilesKeepEachNameOnceInXml()
        {
            var recent = new RecentFiles();
            recent.Add(new MatrixFileArgs { Code = "R1", Name = "one" });
            recent.Add(new MatrixFileArgs { Code = "R2", Name = "two" });
            recent.Add(new MatrixFileArgs { Code = "R1", Name = "one" });

            var files = RecentFiles.Deserialize(recent.Serialize());
            Assert.Equal(2, files.Count);
            Assert.Equal("R2", ((MatrixFileArgs)files[0]).Code);
            Assert.Equal("R1", ((MatrixFileArgs)files[1]).Code);
            Assert.Empty(RecentFiles.Deserialize("<broken"));
        }

        [Fact]
        public void RecentFilesKeepOnlyTheNewestMaxCount()
        {
            var recent = new RecentFiles();
            for (int i = 1; i <= 12; i++)
                recent.Add(new MatrixFileArgs { Code = "R" + i, Name = "n" + i });

            var files = RecentFiles.Deserialize(recent.Serialize());
            Assert.Equal(10, files.Count);
            Assert.Equal("R3", ((MatrixFileArgs)files[0]).Code);
            Assert.Equal("R12", ((MatrixFileArgs)files[9]).Code);
        }

        [Fact]
        public void QueueListenerSeesItemsDroppedOverTheLimit()
        {
            var queue = new ObservableQueue<string> { Limit = 2 };
            var seen = new System.Collections.Generic.List<string>();
            queue.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (string item in e.OldItems) seen.Remove(item);
                if (e.NewItems != null) foreach (string item in e.NewItems) seen.Add(item);
            };
            queue.Enqueue("a");
            queue.Enqueue("b");
            queue.Enqueue("c");
            Assert.Equal(queue.ToList(), seen);
        }

        [Fact]
        public void ServerScriptTableKeepsANumericHeader()
        {
            var sheet = (Excel.Worksheet)new Excel.Application().Workbooks.Add().ActiveSheet;
            Excel.Range range = sheet.get_Range("A1", "B2");
            range.Value = new object[,] { { "ITEM", 2024.0 }, { "pen", "2" } };

            var script = new ServerScriptHelper(new MatrixProperty());
            script.AddTable("ORDERS", range, true);
            Assert.Equal("2024", script.Tables.Tables["ORDERS"].Columns[1].ColumnName);
        }

        [Fact]
        public void DatasetsAreWrittenWithTheirSqlEncryptedForIBig()
        {
            // The designer sets the session's property when it starts (Global.Property).
            designer::IXRIRIA.MATRIX6.DesignerModule.Util.Global.Property = new MatrixProperty();
            var datasets = new DatasetCollection();
            datasets.Add("DS1", new DatasetModel { Code = "DS1", Name = "Orders", SourceSQL = "SELECT * FROM ORDERS WHERE ID = :ID", SourceXML = "", BindSQL = "", RequestData = "", SourceType = designer::IXRIRIA.MATRIX6.DesignerModule.Model.enDataSourceType.Query });
            datasets.Add("DS2", new DatasetModel { Code = "DS2", Name = "Secret", SourceSQL = "SELECT 1", SourceXML = "<x/>", BindSQL = "", RequestData = "", UseiBIG = true });
            string xml = datasets.Serialize();
            Assert.DoesNotContain("SELECT 1", xml);

            // Reading the datasets back needs the meta item types, which hold WPF values and do not
            // load under Mono; the XML is checked as the reader takes it apart.
            var sources = XDocument.Parse(xml).Descendants("DataSource").ToDictionary(e => (string)e.Attribute("Code"));
            Assert.Equal("Orders", (string)sources["DS1"].Attribute("Name"));
            Assert.Equal("SELECT * FROM ORDERS WHERE ID = :ID", sources["DS1"].Element("SQL").Value);
            Assert.Equal("SELECT 1", MTXEncoder.Decrypt(enEncodeType.AES128, sources["DS2"].Element("SQL").Value));
            Assert.Equal("<x/>", MTXEncoder.Decrypt(enEncodeType.AES128, sources["DS2"].Element("Body").Value));
        }

        [Fact]
        public void ParseParamAndColumnLetters()
        {
            var values = DesignerUtil.ParseParam("a=1, b = 2,=x,c,a=3");
            Assert.Equal(2, values.Count);
            Assert.Equal("3", values["a"].Value);
            Assert.Equal("2", values["b"].Value);
            Assert.Empty(DesignerUtil.ParseParam(null));

            Assert.Equal("A", DesignerUtil.IntToLetters(1));
            Assert.Equal("Z", DesignerUtil.IntToLetters(26));
            Assert.Equal("AB", DesignerUtil.IntToLetters(28));
            Assert.Equal("", DesignerUtil.IntToLetters(0));
        }

        [Fact]
        public void PortalCountFollowsAddAndRemove()
        {
            var limit = new MaxLimitPortal();
            int popups;
            int before = limit.GetPortalCount(out popups);
            limit.AddInfo(false, 0);
            try
            {
                Assert.Equal(before + 1, limit.GetPortalCount(out popups));
            }
            finally
            {
                limit.RemoveInfo();
            }
            Assert.Equal(before, limit.GetPortalCount(out popups));
        }

        [Fact]
        public void PortalCountLeavesOutEndedWindowsAndCountsOwnPopups()
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\IXRIRIA\belveLia\Limit");
            string saved = (string)key.GetValue("XBrowser", "");
            try
            {
                // A portal window whose process has ended is still recorded.
                var record = new MaxLimitPortal();
                record.Limit[int.MaxValue] = new MaxLimitPortal.LimitPortal { ID = int.MaxValue };
                key.SetValue("XBrowser", record.Serialize());

                var limit = new MaxLimitPortal();
                limit.AddInfo(true, 0);
                int popups;
                Assert.Equal(0, limit.GetPortalCount(out popups));
                Assert.Equal(1, popups);
                limit.RemoveInfo();
                Assert.Equal(0, limit.GetPortalCount(out popups));
                Assert.Equal(0, popups);
            }
            finally
            {
                key.SetValue("XBrowser", saved);
            }
        }
    }
}
