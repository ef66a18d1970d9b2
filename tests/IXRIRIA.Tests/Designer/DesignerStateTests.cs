extern alias designer;
using System;
using System.IO;
using designer::IXRIRIA.MATRIX6.DesignerModule.Cache;
using designer::IXRIRIA.MATRIX6.DesignerModule.Collection;
using designer::IXRIRIA.MATRIX6.DesignerModule.Helper;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using Xunit;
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
            var book = BookModel.DeSerialize("<MatrixBook Code=\"R001\" Name=\"Sales\" LastModifyDate=\"2024-01-02 03:04:05\" />");

            var cache = new ReportCacheModel(property);
            cache.CreateOrUpdateCache(book);
            Assert.True(File.Exists(cache.CacheFilePath));
            Assert.EndsWith("cacheinfo.xml", cache.CacheFilePath);

            var reread = new ReportCacheModel(property);
            reread.LoadCaches();
            Assert.True(reread.Caches.ContainsKey("R001"));
            reread.RemoveCache("R001");
            Assert.False(reread.Caches.ContainsKey("R001"));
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
        public void BookAndDatasetsRoundTripThroughXml()
        {
            var datasets = new DatasetCollection();
            datasets.Add("DS1", new DatasetModel { Code = "DS1", Name = "Orders", SourceSQL = "SELECT * FROM ORDERS WHERE ID = :ID" });
            var read = DatasetCollection.Deserialize(datasets.Serialize());
            Assert.Equal("SELECT * FROM ORDERS WHERE ID = :ID", read["DS1"].SourceSQL);
            Assert.Equal("Orders", read["DS1"].Name);

            var book = BookModel.DeSerialize("<MatrixBook Code=\"R7\" Name=\"Book\" LastModifyDate=\"2024-01-02 03:04:05\">" + datasets.Serialize() + "</MatrixBook>");
            var again = BookModel.DeSerialize(book.Serialize());
            Assert.Equal("R7", again.Code);
            Assert.Equal("Book", again.Name);
            Assert.Equal("Orders", again.DataSets["DS1"].Name);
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
    }
}
