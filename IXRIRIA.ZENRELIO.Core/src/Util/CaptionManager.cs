using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace IXRIRIA.ZENRELIO.Core.Util
{
    /// <summary>
    /// Window captions by key, read once from Caption.xml beside this assembly
    /// (&lt;Captions&gt;&lt;Caption key="..." value="..."/&gt;&lt;/Captions&gt;); a missing file or key gives the default.
    /// </summary>
    public class CaptionManager
    {
        private static CaptionManager _instance;
        private readonly Dictionary<string, string> _captions = new Dictionary<string, string>();

        public static CaptionManager Instance
        {
            get { return _instance ?? (_instance = new CaptionManager()); }
        }

        private CaptionManager()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(CaptionManager).Assembly.Location), "Caption.xml");
            if (!File.Exists(path)) return;
            foreach (XElement e in XDocument.Load(path).Root.Elements("Caption"))
                _captions[(string)e.Attribute("key")] = (string)e.Attribute("value");
        }

        public string GetXmlCaption(string key, string defaultValue)
        {
            string value;
            return _captions.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
