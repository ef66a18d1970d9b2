using System;
using System.Xml.Serialization;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    /// <summary>
    /// A key with a text value (parameters, styles, tree fields); derived items clone themselves.
    /// </summary>
    [Serializable]
    public class KeyValueItem : ICloneable
    {
        public KeyValueItem()
        {
        }

        public KeyValueItem(string key)
            : this(key, key)
        {
        }

        public KeyValueItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        public virtual object Clone()
        {
            return new KeyValueItem(Key, Value);
        }
    }
}
