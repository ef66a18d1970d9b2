using System;
using System.Xml;

namespace iCANVAS.Module.ReportModel.Controls
{
    /// <summary>
    /// A form of the report document with its controls:
    /// &lt;Form Name="..."&gt;&lt;Control .../&gt;...&lt;/Form&gt;. Its Key is its name.
    /// </summary>
    public class Form : Data.KeyValueItem
    {
        public Form()
        {
            Controls = new Data.KeyValueCollection();
        }

        public string Name
        {
            get { return Key; }
            set { Key = value; }
        }

        public Data.KeyValueCollection Controls { get; set; }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("Form");
            writer.WriteAttributeString("Name", Name);
            foreach (Control control in Controls)
            {
                control.Serialize(writer);
            }
            writer.WriteEndElement();
        }

        public void DeSerialize(XmlReader reader)
        {
            Name = reader.GetAttribute("Name");
            Controls.Clear();
            using (XmlReader xr = reader.ReadSubtree())
            {
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element && xr.Name.Equals("Control"))
                    {
                        Control control = new Control();
                        control.DeSerialize(xr);
                        // A repeated control name is kept once.
                        if (!Controls.ContainsKey(control.Name)) Controls.Add(control);
                    }
                }
            }
        }
    }
}
