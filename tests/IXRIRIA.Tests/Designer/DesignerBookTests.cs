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
        public void ReferenceWithoutOutputPropertyKeepsTheReferencesAfterIt()
        {
            // A reference read from a Reference element without a nested output element has no output property.
            var refs = new DatasetReference();
            refs.DatasetRefs.Add("D1", new DatasetRefCollection { new DatasetRef(null, null, null) { Code = "R1" }, new DatasetRef(null, null, null) { Code = "R2" } });
            var xml = new StringBuilder();
            using (var writer = XmlWriter.Create(xml))
                refs.Serialize(writer);

            var reader = XmlReader.Create(new StringReader(xml.ToString()));
            reader.ReadToFollowing("DatasetReference");
            var read = DatasetReference.Deserialize(reader);
            Assert.Equal(new[] { "R1", "R2" }, read.DatasetRefs["D1"].Select(r => r.Code));
        }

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
