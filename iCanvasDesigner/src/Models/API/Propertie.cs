/*
 * Describes one property of an API class: its name, data type, description and whether it is
 * read-only, which picks its completion icon.
 */
using System;
using System.Xml.Serialization;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Propertie : IComparable
    {
        [XmlAttribute()]
        public string Name { get; set; }

        [XmlAttribute()]
        public string Version { get; set; }

        [XmlAttribute()]
        public string Description { get; set; }

        [XmlAttribute()]
        public bool ReadOnly { get; set; }

        [XmlAttribute()]
        public string DataType { get; set; }

        public override string ToString()
        {
            return string.Format("[{0}] {1}", Name, Description);
        }

        public int CompareTo(object obj)
        {
            // Orders by Name for List.Sort; obj must be a non-null Propertie.
            Propertie p = obj as Propertie;
            return this.Name.CompareTo(p.Name);
        }
    }
}
