using System.Xml.Serialization;

namespace iCanvasDesigner.Models.API
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class EnumEntry
    {

        [XmlAttribute()]
        public int Value { get; set; }

        [XmlAttribute()]
        public string Value2 { get; set; }

        /// <summary>
        /// A non-empty Value2 makes the entry a quoted string; otherwise the integer is shown
        /// without group separators, e.g. 1234 stays "1234" regardless of culture.
        /// </summary>
        public string getValue()
        {
            if (string.IsNullOrEmpty(Value2))
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", Value);
            }
            else
            {
                return string.Format("\"{0}\"", Value2);
            }
        }

        [XmlAttribute()]
        public string Name { get; set; }

        public override string ToString()
        {
            return string.Format("[{0}] {1}", Name, Value);
        }
    }
}
