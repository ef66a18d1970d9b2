using System.IO;
using System.Linq;
using iCanvasDesigner.Models.API;
using MatrixReportEditor;
using Xunit;

namespace IXRIRIA.Tests.MatrixServer
{
    /// <summary>The files the designers load from the server's Common/ClientBin folder.</summary>
    public class ClientBinTests : IClassFixture<MatrixServerFixture>
    {
        readonly MatrixServerFixture server;

        public ClientBinTests(MatrixServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void TheApiCatalogueComesFromTheFileFolderWithItsClasses()
        {
            string folder = Path.Combine(server.FilePath, "Common", "ClientBin", "API");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "istudioapi_en.xml"), ReportEditorHostExample.ClientAPI().SerializeXML());
            // The URL the designer's OpenAPIDocument builds from its service URL for the English catalogue.
            string url = server.BaseURL.Replace("/servlet/", "/Common/ClientBin/API/") + "istudioapi_en.xml";
            APIDocument api = new APIDocument();
            api.LoadDocument(url, null);
            Assert.Equal(new[] { "Matrix", "IxriRia.Silverlight.Viewer.ScriptButton" }, api.Classes.Select(c => c.Name));
        }
    }
}
