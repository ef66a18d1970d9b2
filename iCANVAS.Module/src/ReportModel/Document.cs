/*
 * Builds and restores a whole report document as a single XML string. Document owns the report
 * info, data sources, home script, server scripts, form specifications and metadata sources.
 * getDocumentXML opens a Document root on one shared XmlWriter and calls each part's Serialize in
 * a fixed order. setDocumentXML first replaces every part with an empty instance, then hands each
 * recognised element to that part's DeSerialize. ParamList, Param, MetaCondition and
 * MetaDataSource follow the same Serialize/DeSerialize pairing on a shared writer or reader. Their
 * methods, like getDocumentXML, log exceptions through LogManager and return normally; only
 * setDocumentXML lets XML parse errors reach its caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace iCANVAS.Module.ReportModel
{
    using Common = iCANVAS.Common;

    /// <summary>
    /// 문서 객체
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Gives each serialized part a non-null empty instance, so getDocumentXML can run on a
        /// brand-new document. JScript is left null here, while setDocumentXML and NewDocument set
        /// it to an empty string.
        /// </summary>
        public Document()
        {
            ReportInfo = new ReportInfo();
            DataSources = new DataSourceList();
            ServerScripts = new ServerScriptList();
            MetaDataSources = new MetaDataSourceList();
            Forms = new Data.KeyValueCollection();
        }

        /// <summary>
        /// 분석 정보
        /// </summary>
        public ReportInfo ReportInfo { get; set; }

        /// <summary>
        /// 데이터 원천
        /// </summary>
        public DataSourceList DataSources { get; set; }

        /// <summary>
        /// Home Script
        /// </summary>
        public string JScript { get; set; }

        /// <summary>
        /// Server Script
        /// </summary>
        public ServerScriptList ServerScripts { get; set; }

        /// <summary>
        /// 메타데이타 원천
        /// </summary>
        public MetaDataSourceList MetaDataSources { get; set; }

        /// <summary>
        /// 폼명세 정보
        /// </summary>
        public Data.KeyValueCollection Forms { get; set; }

        /// <summary>
        /// Document 문서 XML 생성
        /// </summary>
        /// <returns>Document XML 스트링 값</returns>
        /// <remarks>Document 문서 XML 생성</remarks>
        public string getDocumentXML()
        {
            // Any exception raised at this level is logged, and the method returns an empty
            // string, so callers must treat "" as a failed save. ReportInfo.Serialize and
            // MetaDataSourceList.Serialize catch and log their own errors, so failures inside them
            // never reach this catch.
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // With default settings, disposing the XmlWriter does not close the
                    // MemoryStream. That is what lets the StreamReader below read the same buffer
                    // after this block ends.
                    using (XmlWriter xw = XmlWriter.Create(ms))
                    {
                        xw.WriteStartDocument();
                        // Children are written in this order: ReportInfo, DataSources, ScriptText,
                        // server scripts, Forms, MetaDataSources. setDocumentXML matches elements
                        // by name rather than by position.
                        xw.WriteStartElement("Document");
                        this.ReportInfo.Serialize(xw);
                        DataSources.Serialize(xw);
                        xw.WriteStartElement("ScriptText");
                        // The home script is wrapped in CDATA so characters such as < and & stay
                        // literal. setDocumentXML reads it back with ReadString, which returns the
                        // CDATA text.
                        xw.WriteCData(JScript);
                        xw.WriteEndElement();
                        ServerScripts.Serialize(xw);
                        // The Forms element is written even when Forms is null or empty, which
                        // gives an empty Forms element with no children.
                        xw.WriteStartElement("Forms");
                        if (Forms != null)
                        {
                            // The foreach casts every enumerated item to Controls.Form. An item of
                            // any other type throws here and is caught below, so the whole call
                            // returns an empty string.
                            foreach (ReportModel.Controls.Form form in Forms)
                            {
                                form.Serialize(xw);
                            }
                        }
                        xw.WriteEndElement();                        
                        MetaDataSources.Serialize(xw);
                        xw.WriteEndElement();
                        xw.WriteEndDocument();
                        // Flush pushes the buffered output into the stream before the position is
                        // rewound to 0, so the reader starts at the XML declaration.
                        xw.Flush();
                        ms.Position = 0;
                    }
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        // ReadToEnd returns the complete XML text, including the declaration
                        // written by WriteStartDocument.
                        return sr.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                // The method name is passed as the log source; the caller only sees the empty
                // string.
                Common.LogManager.WriteLog("Document.getDocumentXML", ex);
                return "";
            }
        }

        /// <summary>
        /// Document 문서 XML 설정
        /// </summary>
        /// <param name="xml">Document XML 스트링 값</param>
        /// <remarks>Document 문서 XML 적용</remarks>
        public void setDocumentXML(string xml)
        {   
            // Every part is replaced before parsing, so a section missing from the XML ends up
            // empty rather than keeping the previous document's content. The new ReportInfo
            // carries a freshly generated code until a ReportInfo element overwrites it.
            Forms = new Data.KeyValueCollection(); // 폼
            ReportInfo = new ReportInfo();
            DataSources = new DataSourceList();
            JScript = "";
            ServerScripts = new ServerScriptList();
            MetaDataSources = new MetaDataSourceList();
            // There is no try/catch here. A null xml throws from StringReader, and malformed XML
            // throws XmlException out of Read; both happen after the parts above have already been
            // reset.
            using (XmlReader xr = XmlReader.Create(new StringReader(xml)))
            {
                // The loop visits elements at every depth, so a known name nested anywhere is
                // dispatched. A part that consumes its element through ReadSubtree leaves this
                // reader on its end tag, so that element's children are not visited again here.
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (xr.Name.Equals("ReportInfo")) // 분석 정보
                        {
                            this.ReportInfo.DeSerialize(xr);
                        }
                        else if (xr.Name.Equals("DataSources")) // 데이터 원천
                        {
                            DataSources.DeSerialize(xr);
                        }
                        else if (xr.Name.Equals("ScriptText")) // JScript
                        {
                            // ReadString returns the combined text and CDATA content of
                            // ScriptText; an empty element gives an empty string.
                            JScript = xr.ReadString();
                        }
                        else if (xr.Name.Equals("ServerScriptText")) // Server Script 
                        {
                            ServerScripts.DeSerialize(xr);
                        }
                        else if (xr.Name.Equals("Forms")) // 폼명세
                        {
                            // The Forms subtree is read here rather than in a list class. Each
                            // Form element found inside it becomes a new Form, added in document
                            // order. Disposing the subtree reader leaves xr on the Forms end tag.
                            using (XmlReader xrForms = xr.ReadSubtree())
                            {
                                while (xrForms.Read())
                                {
                                    if (xrForms.NodeType == XmlNodeType.Element)
                                    {
                                        if (xrForms.Name.Equals("Form")) // 폼명세
                                        {
                                            ReportModel.Controls.Form frm = new ReportModel.Controls.Form();
                                            frm.DeSerialize(xrForms);
                                            Forms.Add(frm);
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.Name.Equals("MetaDataSources")) // 메타 데이타 원천
                        {
                            // MetaDataSourceList.DeSerialize resets its template, list and
                            // condition sets itself, so it does not rely on the empty instance
                            // created above.
                            MetaDataSources.DeSerialize(xr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 새문서 생성
        /// </summary>
        /// <remarks>새문서 생성</remarks>
        public void NewDocument()
        {
            // This resets the same parts as the constructor but sets ReportCode to "" instead of
            // the generated unique code. JScript is cleared to an empty string.
            this.ReportInfo = new ReportInfo();
            this.ReportInfo.ReportCode = "";
            this.ReportInfo.ReportName = "Noname";
            DataSources = new DataSourceList();
            JScript = "";
            ServerScripts = new ServerScriptList();
            MetaDataSources = new MetaDataSourceList();
            Forms = new Data.KeyValueCollection(); // 폼
        }
    }

    /// <summary>
    /// Parameters keyed by Name. Serialize writes the Values in the dictionary's enumeration order
    /// under one Params element. DeSerialize rebuilds the dictionary from the Param elements
    /// beneath the reader's current element.
    /// </summary>
    public class ParamList : Dictionary<string, Param>
    {
        public ParamList() : base()
        {   
        }

        /// <summary>
        /// 파라미터 목록 직렬화
        /// </summary>
        /// <param name="writer">파라미터 정보를 직렬화할 인스턴스</param>
        /// <remarks>파라미터 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Params");
                foreach (Param param in this.Values)
                {
                    param.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("ParamList.Serialize", ex);
            }
        }

        /// <summary>
        /// 파라미터 목록 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 파라미터인 경우 파라미터 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // The dictionary is cleared first, so if reading fails partway it holds only the
                // parameters read before the failure.
                this.Clear();
                // ReadSubtree limits the scan to the current element. Disposing it moves the
                // caller's reader to that element's end tag.
                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("Param"))
                            {
                                Param param = new Param();
                                param.DeSerialize(xr);
                                // A repeated name keeps the first parameter and drops the later
                                // ones. A Param without a Name attribute gives a null key;
                                // ContainsKey then throws ArgumentNullException, which is logged
                                // below and ends the load with the entries added so far.
                                if (!this.ContainsKey(param.Name))
                                {
                                    this.Add(param.Name, param);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("ParamList.DeSerialize", ex);
            }
        }
    }

    /// <summary>
    /// A single parameter, stored as one empty Param element whose only content is the Name and
    /// ParamType attributes.
    /// </summary>
    public class Param
    {
        /// <summary>
        /// 파라미터 명
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 파라미터 타입
        /// </summary>        
        public enParamType ParamType { get; set; }

        /// <summary>
        /// 파라미터 직렬화
        /// </summary>
        /// <param name="writer">파라미터 정보를 직렬화할 인스턴스</param>
        /// <remarks>파라미터 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Param");
                writer.WriteAttributeString("Name", Name);
                // The enum is written as its member name, for example "Numeric", not as its
                // numeric value.
                writer.WriteAttributeString("ParamType", ParamType.ToString());
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("Param.Serialize", ex);
            }
        }

        /// <summary>
        /// 파라미터 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 파라미터인 경우 파라미터 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // GetAttribute returns null when an attribute is absent, so a missing Name leaves
                // Name null.
                Name = reader.GetAttribute("Name");

                // When ParamType is absent, GetAttribute returns null, and that null is passed to
                // EnumParse together with enParamType.Numeric.
                ParamType = (enParamType)Common.Utility.EnumParse(reader.GetAttribute("ParamType"), enParamType.Numeric);
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("Param.DeSerialize", ex);
            }
        }
    }
}


namespace iCANVAS.Module.ReportModel
{
    using Common = iCANVAS.Common;

    /// <summary>
    /// 조건식
    /// </summary>
    public class MetaCondition
    {
        /// <summary>
        /// No constructor creates this dictionary; only DeSerialize assigns one, so a caller
        /// building a condition in code must set it before Serialize.
        /// </summary>
        public Dictionary<string, string> Attributes { get; set; }
        
        /// <summary>
        /// Meta 조건식 직렬화
        /// </summary>
        /// <param name="writer">Meta 조건식 정보를 직렬화할 인스턴스</param>
        /// <remarks>Meta 조건식 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Condition");
                // Each dictionary entry becomes an attribute of Condition, so keys must be valid
                // XML names. For example, {Field: "A", Op: "="} writes a Condition element with
                // Field="A" and Op="=".
                foreach (string key in Attributes.Keys)
                {
                    writer.WriteAttributeString(key, Attributes[key]);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("Condition.Serialize", ex);
            }
        }

        /// <summary>
        /// Meta 조건식 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 Meta 조건식인 경우 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // A new dictionary replaces any earlier one, so calling DeSerialize twice does not
                // merge attributes.
                Attributes = new Dictionary<string, string>();
                if (reader.HasAttributes)
                {
                    while (reader.MoveToNextAttribute())
                    {
                        Attributes.Add(reader.Name, reader.Value);
                    }
                    // MoveToElement returns the reader from its last attribute to the element, so
                    // the caller's subtree loop continues from the element node.
                    reader.MoveToElement();
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("Condition.DeSerialize", ex);
            }
        }
                
    }

    /// <summary>
    /// Ordered list of conditions, written as Condition elements under one Conditions element, in
    /// list order.
    /// </summary>
    public class MetaConditionList : List<MetaCondition>
    {
        /// <summary>
        /// Meta 조건식 목록 직렬화
        /// </summary>
        /// <param name="writer">Meta 조건식 정보를 직렬화할 인스턴스</param>
        /// <remarks>Meta 조건식 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Conditions");
                foreach (MetaCondition condition in this)
                {
                    condition.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaConditionList.Serialize", ex);
            }
        }

        /// <summary>
        /// Meta 조건식 목록 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 Meta 조건식인 경우 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // The list is cleared before reading, so the result holds only the conditions
                // found in this element.
                this.Clear();
                // The scan is limited to the Conditions element. Disposing the subtree leaves the
                // caller's reader on its end tag.
                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {                        
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("Condition"))
                            {                                
                                MetaCondition condition = new MetaCondition();
                                condition.DeSerialize(xr);
                                this.Add(condition);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaConditionList.DeSerialize", ex);
            }
        }

    }


}

namespace iCANVAS.Module.ReportModel
{
    using Common = iCANVAS.Common;

    /// <summary>
    /// 데이타 오브젝트
    /// </summary>
    public class MetaDataSource
    {
        /// <summary>
        /// Filters, MetaFields and Conditions start as empty lists. Serialize therefore writes
        /// their wrapper elements (FilterInfo, MetaFields, Conditions) even for a new object.
        /// </summary>
        public MetaDataSource()
        {
            Filters = new MetaFilterInfoList();
            MetaFields = new MetaFieldList();
            Conditions = new MetaConditionList();
        }

        /// <summary>
        /// 템플릿 여부
        /// </summary>
        public bool IsTemplate { get; set; }

        /// <summary>
        /// 데이타 오브젝트 코드
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 분석 코드
        /// </summary>
        public string ReportCode { get; set; }

        /// <summary>
        /// 연결 정보 코드
        /// </summary>
        public string ConnectionCode { get; set; }

        /// <summary>
        /// 테이블 이름
        /// </summary>
        public string MetaName { get; set; }

        /// <summary>
        /// 리소스 코드 목록
        /// </summary>
        public string MetaCodes { get; set; }


        /// <summary>
        /// 레이아웃 XML
        /// </summary>
        public string LayoutXML { get; set; }

        /// <summary>
        /// SQL TEXT
        /// </summary>
        public string SQLText { get; set; }

        /// <summary>
        /// 필터 목록
        /// </summary>
        public MetaFilterInfoList Filters { get; set; }

        /// <summary>
        /// 데이타 필드 목록
        /// </summary>
        public MetaFieldList MetaFields { get; set; }

        /// <summary>
        /// 조건식 목록
        /// </summary>
        public MetaConditionList Conditions { get; set; }


        /// <summary>
        /// 데이터 원천 직렬화
        /// </summary>
        /// <param name="writer">XmlWriter</param>
        /// <remarks>데이터 원천 정보를 XML로 변환</remarks>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                // In template mode no MetaDataSource element is opened. The attributes and
                // children below then go onto the element the caller has just opened (TemplateMeta
                // in MetaDataSourceList). That element must not have child content yet, because
                // attributes cannot follow child nodes.
                if (!IsTemplate)
                {
                    writer.WriteStartElement("MetaDataSource");                   
                }

                // GetAttribute returns null for a missing attribute, and WriteAttributeString
                // writes a null value as an empty one. A null Code therefore comes back as an
                // empty string after a save and reload.
                writer.WriteAttributeString("Code", Code);                
                writer.WriteAttributeString("ReportCode", ReportCode);
                writer.WriteAttributeString("ConnectionCode", ConnectionCode);
                writer.WriteAttributeString("MetaName", MetaName);
                writer.WriteAttributeString("MetaCodes", MetaCodes);

                writer.WriteStartElement("LayoutXML");
                // LayoutXML is itself markup, so it is written as CDATA text. DeSerialize gets it
                // back through ReadString as a plain string instead of parsed elements.
                writer.WriteCData(LayoutXML);
                writer.WriteEndElement();

                writer.WriteStartElement("SQLText");
                writer.WriteCData(SQLText);
                writer.WriteEndElement();

                // The child element names written here (FilterInfo, MetaFields, Conditions) are
                // the same names DeSerialize dispatches on.
                if (Filters != null) Filters.Serialize(writer);
                if (MetaFields != null) MetaFields.Serialize(writer);
                if (Conditions != null) Conditions.Serialize(writer);

                // This closes only the element this method opened; in template mode the caller
                // closes its own element.
                if (!IsTemplate)
                {                    
                    writer.WriteEndElement();
                }
            }
            catch (Exception ex)
            {
                Common.LogManager.WriteLog("MetaDataSource.Serialize", ex);
            }
        }

        /// <summary>
        /// 데이터 원천 역직렬화
        /// </summary>
        /// <param name="reader">XmlReader</param>
        /// <remarks>XmlNode가 데이터 원천 값인 경우 값 읽어오기</remarks>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // The attributes are read while the reader is still on the element, before
                // ReadSubtree moves past it. IsTemplate is not stored in the XML and must be set
                // by the caller.
                Code = reader.GetAttribute("Code");                
                ReportCode = reader.GetAttribute("ReportCode");
                ConnectionCode = reader.GetAttribute("ConnectionCode");
                MetaName = reader.GetAttribute("MetaName");
                MetaCodes = reader.GetAttribute("MetaCodes");

                // Filters and MetaFields get new lists. Conditions keeps its current list, which
                // is cleared and refilled only when a Conditions element is present.
                Filters = new MetaFilterInfoList();
                MetaFields = new MetaFieldList();

                using (XmlReader xr = reader.ReadSubtree())
                {
                    while (xr.Read())
                    {                        
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("LayoutXML"))
                            {
                                // ReadString returns the CDATA text written by Serialize.
                                LayoutXML = xr.ReadString();
                            }
                            else if (xr.Name.Equals("SQLText"))
                            {
                                SQLText = xr.ReadString();
                            }
                            else if (xr.Name.Equals("FilterInfo"))
                            {
                                Filters.DeSerialize(xr);
                            }
                            else if (xr.Name.Equals("MetaFields"))
                            {
                                MetaFields.DeSerialize(xr);
                            }
                            else if (xr.Name.Equals("Conditions"))
                            {
                                Conditions.DeSerialize(xr);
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
