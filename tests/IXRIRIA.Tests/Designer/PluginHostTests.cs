extern alias designer;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using designer::IXRIRIA.MATRIX6.DesignerModule.Plugin;
using Xunit;

namespace IXRIRIA.Tests.Designer
{
    /// <summary>The plugin model PluginHostProxy.LoadPlugin hands to the plugin-host program (MatrixViewCore) over its IPC channel.</summary>
    public class PluginHostTests
    {
        [Fact]
        public void ModelReachesThePluginHostWithItsSessionProperty()
        {
            var model = new PluginModel
            {
                HostHandle = 4242,
                XMLText = "<DataSets/>",
                Property = new MatrixProperty { UserCode = "admin", LanguageCode = "ko", ServerURL = "http://127.0.0.1:1/matrix" }
            };

            // Remoting's IPC channel passes LoadPlugin's arguments through the binary formatter.
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, model);
            stream.Position = 0;
            var received = (PluginModel)new BinaryFormatter().Deserialize(stream);

            Assert.Equal(4242, received.HostHandle);
            Assert.Equal("<DataSets/>", received.XMLText);
            var property = Assert.IsType<MatrixProperty>(received.Property);
            Assert.Equal("admin", property.UserCode);
            Assert.Equal("ko", property.LanguageCode);
            Assert.Equal("http://127.0.0.1:1/matrix", property.ServerURL);
        }
    }
}
