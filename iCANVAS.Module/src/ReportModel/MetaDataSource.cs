/*
 * Holds the metadata side of a report document. MetaDataSourceList groups an optional template
 * source, a list of MetaDataSource entries, and condition sets that tie a label to control names,
 * and writes them all as one MetaDataSources element. Each type pairs Serialize, which appends its
 * element to a shared XmlWriter, with DeSerialize. DeSerialize reads attributes from the reader's
 * current element, then walks that element's subtree with ReadSubtree and dispatches child
 * elements by name to the matching list or item type. MetaField and MetaFilterInfo keep their XML
 * attributes in a string dictionary, so any attribute survives a round trip without a matching
 * property. Every method here logs and swallows its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace iCANVAS.Module.ReportModel
{
    using Common = iCANVAS.Common;

    /// <summary>
    /// There is no constructor, so TemplateMetaData, MetaList and ControlSet are null until
    /// DeSerialize or a caller sets them. Serialize skips anything still null, so the list created
    /// by Document's constructor writes an empty MetaDataSources element.
    /// </summary>
    public class MetaDataSourceList
    {
        /// <summary>
        /// 다수 Meta 모델의 템플릿 MetaDataSource
        /// </summary>
        public MetaDataSource TemplateMetaData { get; set; }

        /// <summary>
        /// 다수 Meta 모델의 템플릿 연결정보 코드
        /// </summary>
        public string TemplateCode { get; set; }

        /// <summary>
        /// MetaDataSource 목록
        /// </summary>
        public List<MetaDataSource> MetaList { get; set; }

        /// <summary>
        /// ConditionSet 목록
        /// </summary>
        public MetaFilterControlItemList ControlSet { get; set; }

        /// <summary>
        /// Meta 목록 직렬화
        /// </summary>
        /// <param name="writer">Meta 목록 정보를 직렬화할 인스턴스</param>
        /// <remarks>Meta 목록 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("MetaDataSources");
                // TemplateMeta carries TemplateCode. Because IsTemplate is forced to true on the
                // template object, it also carries all of the template's own attributes and its
                // LayoutXML, SQLText, FilterInfo, MetaFields and Conditions children.
                if (TemplateMetaData != null)
                {
                    TemplateMetaData.IsTemplate = true;
                    writer.WriteStartElement("TemplateMeta");
                    writer.WriteAttributeString("TemplateCode", TemplateCode);
                    TemplateMetaData.Serialize(writer);
                    writer.WriteEndElement();
                }
                // ControlSet is written before the regular sources. MetaFilterControlItemList
                // writes nothing when empty, so an empty ControlSet leaves no ConditionSets
                // element at all.
                if (ControlSet != null) ControlSet.Serialize(writer);
                if (MetaList != null)
                {
                    // Each source writes its own MetaDataSource element, in list order.
                    foreach (MetaDataSource meta in MetaList)
                    {
                        meta.Serialize(writer);
                    }
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaDataSourceList.Serialize", ex);
            }
        }

        /// <summary>
        /// Meta 목록 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 데이터 원천 값인 경우 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                using (XmlReader xr = reader.ReadSubtree())
                {

                    // Everything is reset before the loop, so any section missing from the XML
                    // comes back as a null template or an empty list, never as leftovers from an
                    // earlier load.
                    TemplateMetaData = null;
                    TemplateCode = null;
                    MetaList = new List<MetaDataSource>();
                    ControlSet = new MetaFilterControlItemList();
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            // TemplateCode and the template's own attributes share the
                            // TemplateMeta element, so both are read from it before the template
                            // walks its subtree. IsTemplate is set here because it is not part of
                            // the XML.
                            if (xr.Name.Equals("TemplateMeta"))
                            {
                                TemplateCode = xr.GetAttribute("TemplateCode");
                                TemplateMetaData = new MetaDataSource();
                                TemplateMetaData.IsTemplate = true;
                                TemplateMetaData.DeSerialize(xr);
                            }
                            else if (xr.Name.Equals("MetaDataSource"))
                            {
                                // Each MetaDataSource element becomes a new entry, in document
                                // order. Its DeSerialize consumes the element's subtree, so nested
                                // elements such as its Conditions are not seen again by this loop.
                                MetaDataSource meta = new MetaDataSource();
                                meta.DeSerialize(xr);
                                MetaList.Add(meta);
                            }
                            else if (xr.Name.Equals("ConditionSets"))
                            {
                                // ConditionSets is the element name that
                                // MetaFilterControlItemList.Serialize writes.
                                ControlSet.DeSerialize(xr);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaDataSourceList.DeSerialize", ex);
            }
        }

    }
}


namespace iCANVAS.Module.ReportModel
{
    using Common = iCANVAS.Common;

    /// <summary>
    /// 메타정보 객체(테이블, 엔티티라고 생각하자)
    /// </summary>
    /// <remarks>메타정보 그 자체</remarks>
    public class MetaField
    {
        /// <summary>
        /// Both collections start empty, so a new field serializes without null checks.
        /// </summary>
        public MetaField()
        {
            Attributes = new Dictionary<string, string>();
            Childrens = new List<MetaField>();
        }

        /// <summary>
        /// 메타 필드의 속성들
        /// </summary>
        public Dictionary<string, string> Attributes { get; set; }

        /// <summary>
        /// SQL (Reserved)
        /// </summary>
        public string SQL { get; set; }

        /// <summary>
        /// 하위 필드 목록
        /// </summary>
        public List<MetaField> Childrens { get; set; }

        /// <summary>
        /// Formula
        /// </summary>
        public string Formula { get; set; }

        /// <summary>
        /// Format
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// 직렬화
        /// </summary>
        /// <param name="writer">메타 필드 정보를 직렬화할 인스턴스</param>
        /// <remarks>메타정보 구조를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                // Only Attributes and one level of Childrens are written. The field's own SQL,
                // Formula and Format, and any children of its children, do not appear in the XML.
                writer.WriteStartElement("MetaField");

                foreach (string key in this.Attributes.Keys)
                {
                    writer.WriteAttributeString(key, Attributes[key]);
                }

                // Each child becomes a Child element carrying its attributes. Format and Formula
                // are added as CDATA child elements only when non-empty; for example, a child with
                // Format "#,##0" and no Formula gets a Format element and no Formula element.
                if (Childrens != null && Childrens.Count > 0)
                {
                    foreach (MetaField child in Childrens)
                    {
                        writer.WriteStartElement("Child");

                        foreach (string key in child.Attributes.Keys)
                        {
                            writer.WriteAttributeString(key, child.Attributes[key]);
                        }

                        if (!string.IsNullOrEmpty(child.Format))
                        {
                            writer.WriteStartElement("Format");
                            writer.WriteCData(child.Format);
                            writer.WriteEndElement();
                        }

                        if (!string.IsNullOrEmpty(child.Formula))
                        {
                            writer.WriteStartElement("Formula");
                            writer.WriteCData(child.Formula);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }
                }
               

                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaField.Serialize", ex);
            }
        }

        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // Attributes and Childrens are replaced on every call, not merged with earlier
                // content.
                Attributes = new Dictionary<string, string>();
                if (reader.HasAttributes)
                {
                    while (reader.MoveToNextAttribute())
                    {
                        Attributes.Add(reader.Name, reader.Value);
                    }
                    reader.MoveToElement();
                }

                Childrens = new List<MetaField>();

                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            // A Child element becomes a new MetaField whose attributes are copied
                            // while the reader is still on the element.
                            if (xr.Name.Equals("Child"))
                            {
                                MetaField child = new MetaField();

                                if (xr.HasAttributes)
                                {
                                    while (xr.MoveToNextAttribute())
                                    {
                                        child.Attributes.Add(xr.Name, xr.Value);
                                    }
                                    // The reader is moved back from the last attribute to the
                                    // Child element before its content is read.
                                    xr.MoveToElement();
                                }


                                using (XmlReader xrMetaFld = reader.ReadSubtree())
                                {
                                    while (xrMetaFld.Read())
                                    {
                                        if (xrMetaFld.NodeType == XmlNodeType.Element)
                                        {
                                            if (xrMetaFld.Name.Equals("Formula"))
                                            {
                                                child.Formula = xrMetaFld.ReadString();
                                            }

                                            if (xrMetaFld.Name.Equals("Format"))
                                            {
                                                child.Format = xrMetaFld.ReadString();
                                            }
                                        }
                                    }
                                }

                                // The child is added in document order, after its Formula and
                                // Format have been read.
                                Childrens.Add(child);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaField.DeSerialize", ex);
            }

        }
    }

    /// <summary>
    /// Ordered list of MetaField items, written under one MetaFields element; MetaDataSource writes
    /// and looks for that same name.
    /// </summary>
    public class MetaFieldList : List<MetaField>
    {
        /// <summary>
        /// 메타 필드 목록 직렬화
        /// </summary>
        /// <param name="writer">메타 필드 목록 정보를 직렬화할 인스턴스</param>
        /// <remarks>메타 필드 목록 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("MetaFields");
                foreach (MetaField field in this)
                {
                    field.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFieldList.Serialize", ex);
            }
        }

        /// <summary>
        /// 메타 필드 목록 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 메타 필드 목록인 경우 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // The list is cleared first, so it ends up holding only the fields found in this
                // element.
                this.Clear();
                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("MetaField"))
                            {
                                MetaField field = new MetaField();
                                field.DeSerialize(xr);
                                this.Add(field);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFieldList.DeSerialize", ex);
            }
        }

    }
}

namespace iCANVAS.Module.ReportModel
{
    using Common = iCANVAS.Common;

    /// <summary>
    /// One condition set: a Code, a LabelName and an ordered list of control names. Each name is
    /// written as a Control element with a Name attribute inside a ConditionSet element.
    /// </summary>
    public class MetaFilterControlItem
    {
        public MetaFilterControlItem()
        {
            ControlNames = new List<string>();
        }

        public string Code { get; set; }
        public string LabelName { get; set; }
        public List<string> ControlNames { get; set; }

        /// <summary>
        /// ConditionSet 직렬화
        /// </summary>
        /// <param name="writer">ConditionSet 정보를 직렬화할 인스턴스</param>
        /// <remarks>ConditionSet 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("ConditionSet");
                writer.WriteAttributeString("Code", Code);
                writer.WriteAttributeString("LabelName", LabelName);

                if (ControlNames != null)
                {
                    foreach (string item in ControlNames)
                    {
                        writer.WriteStartElement("Control");
                        writer.WriteAttributeString("Name", item);
                        writer.WriteEndElement();
                    }
                }


                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFilterControlItem.Serialize", ex);
            }
        }

        /// <summary>
        /// ConditionSet 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 ConditionSet인 경우 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                Code = reader.GetAttribute("Code");
                LabelName = reader.GetAttribute("LabelName");
                // A new list replaces the old one, so names from an earlier read are not kept.
                ControlNames = new List<string>();
                string cntlName;
                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {

                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("Control"))
                            {
                                // A Control without a Name attribute adds null to the list;
                                // Serialize later writes that entry as an empty Name attribute.
                                cntlName = xr.GetAttribute("Name");
                                ControlNames.Add(cntlName);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFilterControlItem.DeSerialize", ex);
            }
        }
    }

    public class MetaFilterControlItemList : List<MetaFilterControlItem>
    {
        /// <summary>
        /// MetaConditionSet 목록 직렬화
        /// </summary>
        /// <param name="writer">MetaConditionSet 목록 정보를 직렬화할 인스턴스</param>
        /// <remarks>MetaConditionSet 목록 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                // An empty list writes nothing, not even an empty ConditionSets element. On
                // reload, MetaDataSourceList then keeps the new empty list it created.
                if (this.Count > 0)
                {
                    writer.WriteStartElement("ConditionSets");
                    foreach (MetaFilterControlItem item in this)
                    {
                        item.Serialize(writer);
                    }
                    writer.WriteEndElement();
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFilterControlItemList.Serialize", ex);
            }
        }

        /// <summary>
        /// MetaConditionSet 목록 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 ConditionSet 목록인 경우 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // The list is cleared first, so it holds only the ConditionSet elements found
                // under this element.
                this.Clear();
                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("ConditionSet"))
                            {
                                MetaFilterControlItem item = new MetaFilterControlItem();
                                item.DeSerialize(xr);
                                this.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaDataSource.DeSerialize", ex);
            }
        }
    }
}

namespace iCANVAS.Module.ReportModel
{
    using Common = iCANVAS.Common;

    /// <summary>
    /// Meta 정보 객체
    /// </summary>
    /// <remarks>Meta 정보 그 자체</remarks>
    public class MetaFilterInfo
    {
        /// <summary>
        /// Attributes starts empty and SQL starts null.
        /// </summary>
        public MetaFilterInfo()
        {
            Attributes = new Dictionary<string, string>();
        }   
        
        /// <summary>
        /// Meta 필터 정보 속성들
        /// </summary>
        public Dictionary<string, string> Attributes { get; set; }

        /// <summary>
        /// SQL
        /// </summary>
        public string SQL { get; set; }

        /// <summary>
        /// Meta 정보 직렬화
        /// </summary>
        /// <param name="writer">Meta 정보 정보를 직렬화할 인스턴스</param>
        /// <remarks>Meta 정보 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Filter");

                foreach (string key in this.Attributes.Keys)
                {
                    writer.WriteAttributeString(key, Attributes[key]);
                }
                // After the attributes, SQL is always written as a CDATA child element.
                writer.WriteStartElement("SQL");
                writer.WriteCData(SQL);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFilterInfo.Serialize", ex);
            }
        }

        /// <summary>
        /// Meta 정보 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 Meta 정보인 경우 Meta 정보 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                Attributes = new Dictionary<string, string>();
                if (reader.HasAttributes)
                {
                    while (reader.MoveToNextAttribute())
                    {
                        Attributes.Add(reader.Name, reader.Value);
                    }
                    reader.MoveToElement();
                }
                // Only the SQL child is read from the subtree. When no SQL element is present, SQL
                // keeps its current value.
                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("SQL"))
                            {
                                SQL = xr.ReadString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFilterInfo.DeSerialize", ex);
            }            
        }
    }

    /// <summary>
    /// Written under the name FilterInfo, which is the name MetaDataSource.DeSerialize dispatches
    /// on.
    /// </summary>
    public class MetaFilterInfoList : List<MetaFilterInfo>
    {
        /// <summary>
        /// Meta 정보 목록 직렬화 
        /// </summary>
        /// <param name="writer">Meta 정보 목록 정보를 직렬화할 인스턴스</param>
        /// <remarks>Meta 정보 목록 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("FilterInfo");
                foreach (MetaFilterInfo item in this)
                {
                    item.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFilterInfoList.Serialize", ex);
            }
        }

        /// <summary>
        /// Meta 정보 목록 역직렬화 
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 Meta 정보 목록인 경우 Meta 정보 목록 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // The list is cleared before reading, so it holds only the Filter elements found
                // in this element.
                this.Clear();
                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("Filter"))
                            {
                                MetaFilterInfo item = new MetaFilterInfo();
                                item.DeSerialize(xr);
                                this.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaFilterInfoList.DeSerialize", ex);
            }
        }
    }
}
