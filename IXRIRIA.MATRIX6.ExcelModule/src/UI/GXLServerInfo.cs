using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// The server list of the general Excel add-in's login (serverinfo.config):
    /// &lt;GXLServerInfo SelectIdx="n"&gt;&lt;Server Name=".." URL=".."/&gt;...&lt;/GXLServerInfo&gt;.
    /// </summary>
    public class GXLServerInfo
    {
        public GXLServerInfo()
        {
            SelectIdx = -1;
            SInfo = new Dictionary<string, Server>();
        }

        /// <summary>
        /// Index of the server chosen last (-1: none).
        /// </summary>
        public int SelectIdx { get; set; }

        /// <summary>
        /// The servers by name.
        /// </summary>
        public Dictionary<string, Server> SInfo { get; private set; }

        public string Serialize()
        {
            var root = new XElement("GXLServerInfo", new XAttribute("SelectIdx", SelectIdx));
            foreach (var server in SInfo.Values)
                root.Add(new XElement("Server", new XAttribute("Name", server.Name ?? ""), new XAttribute("URL", server.URL ?? "")));
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(new StringWriter(sb), new XmlWriterSettings { Indent = true }))
                new XDocument(root).Save(writer);
            return sb.ToString();
        }

        public static GXLServerInfo DeSerialize(string xml)
        {
            var root = XDocument.Parse(xml).Root;
            var info = new GXLServerInfo { SelectIdx = (int?)root.Attribute("SelectIdx") ?? -1 };
            foreach (var e in root.Elements("Server"))
            {
                var server = new Server { Name = (string)e.Attribute("Name"), URL = (string)e.Attribute("URL") };
                info.SInfo[server.Name] = server;
            }
            return info;
        }
    }
}
