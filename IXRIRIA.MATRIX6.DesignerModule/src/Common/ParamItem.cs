using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// A named variable (global or control parameter) of a session.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ParamItem
    {
        public string Key { get; set; }

        /// <summary>The variable's name (its key).</summary>
        [Newtonsoft.Json.JsonIgnore, System.Xml.Serialization.XmlIgnore]
        public string Name { get { return Key; } }
        public string Value { get; set; }
        public bool IsGlobal { get; set; }
    }
}
