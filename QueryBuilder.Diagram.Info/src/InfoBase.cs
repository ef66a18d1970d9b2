using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace QueryBuilder.Diagram.Info
{
    /// <summary>
    /// Common part of every model item: its identity and meta type, written as XML attributes. ReadXml
    /// only reads the attributes and leaves the reader on the element, so subclasses read theirs and
    /// then move the reader on.
    /// </summary>
    [Serializable]
    public abstract class InfoBase : IXmlSerializable
    {
        protected string mCode;
        protected string mName;
        protected string mDescription;

        public string Code
        {
            get { return mCode; }
            set { mCode = value; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value; }
        }

        public enMetaType Type { get; set; }

        public string PhysicalCode { get; set; }

        public string ParentCode { get; set; }

        public int AuthNo { get; set; }

        public virtual XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            mCode = reader.GetAttribute("Code");
            mName = reader.GetAttribute("Name");
            mDescription = reader.GetAttribute("Description");
            PhysicalCode = reader.GetAttribute("PhysicalCode");
            ParentCode = reader.GetAttribute("ParentCode");
            string metaType = reader.GetAttribute("MetaType");
            if (!string.IsNullOrEmpty(metaType) && Enum.IsDefined(typeof(enMetaType), metaType))
                Type = (enMetaType)Enum.Parse(typeof(enMetaType), metaType);
            int authNo;
            if (int.TryParse(reader.GetAttribute("AuthNo"), out authNo)) AuthNo = authNo;
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Code", mCode);
            writer.WriteAttributeString("Name", mName);
            writer.WriteAttributeString("Description", mDescription);
            writer.WriteAttributeString("PhysicalCode", PhysicalCode);
            writer.WriteAttributeString("ParentCode", ParentCode);
            writer.WriteAttributeString("MetaType", Type.ToString());
            writer.WriteAttributeString("AuthNo", AuthNo.ToString());
        }
    }
}
