/*
 * Holds a report's data sources, their result columns and server scripts, and converts them to and
 * from XML. Each list type is a dictionary that writes a wrapper element and has each entry write
 * its own element. It reads back by walking its element's subtree and letting each entry read its
 * attributes from the reader positioned on that entry's element. DataSource nests the others: its
 * Data element carries the SQL as CDATA plus Params and Columns children, which it hands to
 * ParamList and ColumnList. Every method catches exceptions and only logs them through LogManager,
 * so a failed read or write can leave the object or the XML partly filled.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using iCANVAS.Common;

namespace iCANVAS.Module.ReportModel
{
    /// <summary>
    /// One result column, as a name and a type string kept as attributes of a Column element.
    /// </summary>
    public class Column
    {
        public string Name { get; set; }
        public string Type { get; set; }

        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Column");
                writer.WriteAttributeString("Name", this.Name);
                writer.WriteAttributeString("Type", this.Type);
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Column.Serialize", ex);
            }
        }

        /// <summary>
        /// Reads only the two attributes of the element the reader is on. GetAttribute does not
        /// move the reader, so the caller's subtree loop carries on from the same node. An absent
        /// attribute leaves the property null.
        /// </summary>
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                this.Name = reader.GetAttribute("Name");
                this.Type = reader.GetAttribute("Type");
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Column.DeSerialize", ex);
            }
        }
    }

    /// <summary>
    /// Columns keyed by the same text as each column's Name.
    /// </summary>
    public class ColumnList : Dictionary<string, Column>
    {
        public ColumnList()
        {
        }

        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Columns");
                // Columns are written in the dictionary's enumeration order, not sorted.
                foreach (Column column in this.Values)
                {
                    column.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ColumnList.Serialize", ex);
            }
        }

        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // Clearing first makes a read replace the list rather than merge into it.
                this.Clear();

                // ReadSubtree limits the loop to the current Columns element and its descendants.
                // Reading it advances the outer reader too, so the loop ends at the Columns end
                // tag.
                XmlReader xmlReader = reader.ReadSubtree();
                while (xmlReader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name.Equals("Column"))
                        {
                            Column column = new Column();
                            column.DeSerialize(xmlReader);
                            // A repeated name keeps the first column read and drops later ones. A
                            // column without a Name attribute gives a null key, which makes
                            // ContainsKey throw; the catch logs it and the rest of the list is not
                            // read.
                            if (!this.ContainsKey(column.Name))
                            {
                                this.Add(column.Name, column);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ColumnList.DeSerialize", ex);
            }
        }

    }

    /// <summary>
    /// One query definition: connection code, SQL text, parameters and the columns expected back,
    /// plus flags for meta lookup, client caching and encryption.
    /// </summary>
    public class DataSource
    {
        /// <summary>
        /// Encrypted starts true while UseMeta and UseCache start false, the same fallbacks
        /// DeSerialize passes to Utility.ToBool.
        /// </summary>
        public DataSource()
        {
            this.Id = Utility.GetUniqueKey("DS");
            this.Name = "Data";
            this.UseMeta = false;
            this.UseCache = false;
            this.Encrypted = true;
            this.MetaCodes = "";
            this.MetaSQLExecuteType = enMetaSQLExecuteType.Default;
            this.DSType = enDSType.DataSource;
            this.ConnectionCode = "";
            this.SQL = "";
            this.Params = new ParamList();
            this.Columns = new ColumnList();
        }


        /// <summary>
        /// 식별자
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 업무명
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Meta Data 조회여부
        /// </summary>
        public bool UseMeta { get; set; }


        /// <summary>
        /// Client Data Cache 여부
        /// </summary>
        public bool UseCache { get; set; }
        /// <summary>
        /// 암호화 여부
        /// </summary>
        public bool Encrypted { get; set; }
        /// <summary>
        /// 메타 식별자 조합 default ;로 구분
        /// </summary>
        public string MetaCodes { get; set; }
        public enMetaSQLExecuteType MetaSQLExecuteType { get; set; }
        public enDSType DSType { get; set; }
        public string ConnectionCode { get; set; }
        public string SQL { get; set; }
        public ParamList Params { get; set; }
        public ColumnList Columns { get; set; }

        /// <summary>
        /// Writes a Data element with the scalar settings as attributes. The SQL goes in a CDATA
        /// child, so quotes, angle brackets and ampersands in the query need no escaping. Params
        /// and Columns children follow only when those lists are set.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Data");
                writer.WriteAttributeString("Id", this.Id);
                writer.WriteAttributeString("Name", this.Name);
                writer.WriteAttributeString("UseMeta", this.UseMeta.ToString());
                writer.WriteAttributeString("UseCache", this.UseCache.ToString());
                writer.WriteAttributeString("Encrypted", this.Encrypted.ToString());
                writer.WriteAttributeString("MetaCodes", this.MetaCodes);
                // Enums are stored as their integer values rather than names; DeSerialize reads
                // them back through Utility.EnumParse.
                writer.WriteAttributeString("MetaSQLExecuteType", ((int)this.MetaSQLExecuteType).ToString());
                writer.WriteAttributeString("DSType", ((int)this.DSType).ToString());
                writer.WriteAttributeString("ConnectionCode", this.ConnectionCode);
                writer.WriteStartElement("SQL");
                writer.WriteCData(this.SQL);
                writer.WriteEndElement();
                if (this.Params != null)
                {
                    this.Params.Serialize(writer);
                }
                if (this.Columns != null)
                {
                    this.Columns.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DataSource.Serialize", ex);
            }
        }

        public void DeSerialize(XmlReader reader)
        {
            try
            {
                // A missing or empty Id gets a new DS-prefixed key, so the object can still be
                // stored in DataSourceList, which keys on Id.
                this.Id = reader.GetAttribute("Id");
                if (string.IsNullOrEmpty(this.Id))
                {
                    this.Id = Utility.GetUniqueKey("DS");
                }
                this.Name = reader.GetAttribute("Name");
                this.UseMeta = Utility.ToBool(reader.GetAttribute("UseMeta"), false);
                this.UseCache = Utility.ToBool(reader.GetAttribute("UseCache"), false);
                // Encrypted falls back to true when absent, unlike UseMeta and UseCache.
                this.Encrypted = Utility.ToBool(reader.GetAttribute("Encrypted"), true);
                this.MetaCodes = reader.GetAttribute("MetaCodes");
                this.MetaSQLExecuteType = (enMetaSQLExecuteType)Utility.EnumParse(reader.GetAttribute("MetaSQLExecuteType"), enMetaSQLExecuteType.Default);
                this.DSType = (enDSType)Utility.EnumParse(reader.GetAttribute("DSType"), enDSType.DataSource);
                this.ConnectionCode = reader.GetAttribute("ConnectionCode");
                // Fresh lists are created before the child loop, so a Data element without Params
                // or Columns children ends with empty lists, not earlier contents.
                this.Columns = new ColumnList();
                this.Params = new ParamList();
                // Child elements of this Data element are dispatched by name while walking its
                // subtree.
                XmlReader xmlReader = reader.ReadSubtree();
                while (xmlReader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("SQL"))
                        {
                            // ReadString returns the element's text content, CDATA included, so
                            // the SQL comes back as Serialize wrote it.
                            this.SQL = reader.ReadString();
                        }
                        else if (reader.Name.Equals("Params"))
                        {
                            this.Params.DeSerialize(reader);
                        }
                        else if (reader.Name.Equals("Columns"))
                        {
                            this.Columns.DeSerialize(reader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DataSource.DeSerialize", ex);
            }
        }

    }

    /// <summary>
    /// Data sources keyed by Id, written under a DataSources element.
    /// </summary>
    public class DataSourceList : Dictionary<string, DataSource>
    {
        public DataSourceList()
        {
        }
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("DataSources");
                foreach (DataSource dataSource in this.Values)
                {
                    dataSource.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DataSourceList.Serialize", ex);
            }
        }
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                this.Clear();

                XmlReader xmlReader = reader.ReadSubtree();

                while (xmlReader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name.Equals("Data"))
                        {
                            DataSource dataSource = new DataSource();
                            dataSource.DeSerialize(xmlReader);
                            // Duplicate Ids keep the first entry. Because DataSource.DeSerialize
                            // fills in a missing Id, every entry read here has a key.
                            if (!this.ContainsKey(dataSource.Id))
                            {
                                this.Add(dataSource.Id, dataSource);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DataSourceList.DeSerialize", ex);
            }
        }

    }

    /// <summary>
    /// A named script whose text is the CDATA body of a Script element, with Key identifying it in
    /// ServerScriptList.
    /// </summary>
    public class ServerScript
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public bool Encrypted { get; set; }
        public string ScriptText { get; set; }
        public void Serialize(XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("Script");
                writer.WriteAttributeString("Name", this.Name);
                writer.WriteAttributeString("Key", this.Key);
                writer.WriteAttributeString("Encrypted", this.Encrypted.ToString());
                writer.WriteCData(this.ScriptText);
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ServerScript.Serialize", ex);
            }
        }
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                this.Key = reader.GetAttribute("Key");
                this.Name = reader.GetAttribute("Name");
                this.Encrypted = Utility.ToBool(reader.GetAttribute("Encrypted"), false);
                // ReadString moves the reader past the element, so it has to come after the
                // attribute reads; it returns the CDATA body written by Serialize.
                this.ScriptText = reader.ReadString();
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ServerScript.DeSerialize", ex);
            }
        }
    }

    public class ServerScriptList : Dictionary<string, ServerScript>
    {
        public ServerScriptList()
        {
        }
        public void Serialize(XmlWriter writer)
        {
            try
            {
                // The wrapper element is named ServerScriptText, while each entry is a Script
                // element.
                writer.WriteStartElement("ServerScriptText");
                foreach (ServerScript eDataScript in this.Values)
                {
                    eDataScript.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ServerScriptList.Serialize", ex);
            }
        }
        public void DeSerialize(XmlReader reader)
        {
            try
            {
                Clear();

                XmlReader xmlReader = reader.ReadSubtree();
                while (xmlReader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name.Equals("Script"))
                        {
                            ServerScript eDataScript = new ServerScript();
                            eDataScript.DeSerialize(xmlReader);
                            // A repeated Key keeps the first script. A missing Key gives a null
                            // dictionary key, which throws and is logged, ending the read.
                            if (!ContainsKey(eDataScript.Key))
                            {
                                Add(eDataScript.Key, eDataScript);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("ServerScriptList.DeSerialize", ex);
            }
        }
    }
}
