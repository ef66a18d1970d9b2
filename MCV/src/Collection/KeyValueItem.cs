using System;
using System.Xml.Serialization;

namespace MCV.Collection
{
    /// <summary>
    /// A key with a text value: the base of sheets, data sources, control models and tree nodes.
    /// </summary>
    [Serializable]
    [XmlType]
    public class KeyValueItem
    {
        public KeyValueItem()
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
    }
}
