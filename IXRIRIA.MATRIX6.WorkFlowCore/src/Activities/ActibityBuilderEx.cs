using System.Activities;
using System.Activities.XamlIntegration;
using System.IO;
using System.Text;
using System.Xaml;

namespace IXRIRIA.MATRIX6.WorkFlowCore.Activities
{
    /// <summary>
    /// Reads and writes the XAML text of an ActivityBuilder (the designer's document form of a flow).
    /// </summary>
    public static class ActibityBuilderEx
    {
        public static ActivityBuilder DeSerialize(string xaml)
        {
            if (string.IsNullOrEmpty(xaml)) return null;
            using (var reader = new StringReader(xaml))
            using (var xamlReader = ActivityXamlServices.CreateBuilderReader(new XamlXmlReader(reader, new XamlXmlReaderSettings { LocalAssembly = typeof(ActibityBuilderEx).Assembly })))
                return XamlServices.Load(xamlReader) as ActivityBuilder;
        }

        public static string Serialize(this ActivityBuilder builder)
        {
            var sb = new StringBuilder();
            using (var sw = new StringWriter(sb))
            using (var xw = ActivityXamlServices.CreateBuilderWriter(new XamlXmlWriter(sw, new XamlSchemaContext())))
                XamlServices.Save(xw, builder);
            return sb.ToString();
        }
    }
}
