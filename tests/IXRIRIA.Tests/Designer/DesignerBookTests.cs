extern alias designer;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;
using Xunit;

namespace IXRIRIA.Tests.Designer
{
    /// <summary>The book's parts as the designer saves and edits them: dataset references, refresh settings.</summary>
    public class DesignerBookTests
    {
        [Fact]
        public void RenamingADatasetRenamesItInsideDatasetGroups()
        {
            // "A,B@C": A and B run first, C once they have ended.
            var refresh = new RefreshAction { DataSets = "A,B@C" };
            refresh.RenameDataset("b", "X");
            Assert.Equal("A,X@C", refresh.DataSets);
        }
    }
}
