using System;
using System.Xml;

namespace iCANVAS.Module.ReportModel.Controls
{
    /// <summary>
    /// A control of a form in the report document: &lt;Control Name="..." Type="..."/&gt;. Its Key is
    /// its name.
    /// </summary>
    public class Control : Data.KeyValueItem
    {
        public string Name
        {
            get { return Key; }
            set { Key = value; }
        }

        public string Type { get; set; }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("Control");
            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Type", Type);
            writer.WriteEndElement();
        }

        public void DeSerialize(XmlReader reader)
        {
            Name = reader.GetAttribute("Name");
            Type = reader.GetAttribute("Type");
        }
    }
}
