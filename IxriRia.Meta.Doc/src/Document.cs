/*
 * Keeps a metadata document's header (key, name, path, description, version, join-loop flag), its
 * connection info, its diagram and field XML, and a filter SQL string, and converts them to and
 * from a "MatrixDocument" XML layout. The root holds a MetaDocumentInfo element with attributes, a
 * ConnectionInfo element, DiagramInfo and MetaFieldInfo elements whose payload is CDATA, and in
 * the file form a FilterSQL element. On writing, the diagram XML is pulled from DiagramControl and
 * the field XML from FieldDocument.ExportXML, so both must be set first. Reading only stores the
 * raw diagram and field XML in DiagramXML and MetaFieldXML for the caller to apply; ClearXMlString
 * empties them again. The BaseGlobal passed in supplies the key, progress updates, exception
 * publishing and the connection list.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Data;
using QueryBuilder.Diagram.Core;

namespace IxriRia.Meta.Doc
{
    /// <summary>    
    /// 这个类实现超图文件所需的文档类
    /// </summary>
	public class Document
	{
        /// <summary>
        /// Source of the diagram XML for both writers, which call
        /// FDiagramControl.Document.GetXmlString(). It is null until the property is set, and
        /// neither writer checks it.
        /// </summary>
        private DiagramControl FDiagramControl;
        /// <summary>
        /// Starts as null. Only WriteDocumentToFile writes it out and only ReadDocumentFromFile
        /// reads it back; the in-memory string methods ignore it.
        /// </summary>
        private string filterSQL;
        private string FKey = "";
        private string FName = "";
        private string FFilePath = "";
        private string FDescription = "";
        private IxriRia.Meta.Base.BaseGlobal FGlobal = null;
        private ConnectionInfo FConnectionInfo = new ConnectionInfo();
        /// <summary>
        /// Raw diagram XML taken from the last read, or the last WriteDocumentToFile. Nothing in
        /// this class applies it to DiagramControl.
        /// </summary>
        private string FDiagramXML = "";
        /// <summary>
        /// Raw field XML from the last read. MetaFieldDocument.GetMetaFieldDocumentByXml can turn a
        /// string like this into an object; reading does not update FieldDocument.
        /// </summary>
        private string FMetaFieldXML = "";
        private string mVersion = "1.0";
        private bool mEnableJoinLoop = false;

        /// <summary>
        /// Supplies the field XML on writing. Reading leaves this object untouched and stores the
        /// text in FMetaFieldXML instead.
        /// </summary>
        private MetaFieldDocument FFieldDocument = new MetaFieldDocument();
        /// <summary>
        /// gv must be non-null. A new document gets its key from
        /// gv.CoreConnection.GetUniqueKey("MDOC"), and the reading methods overwrite that key with
        /// the file's Key attribute.
        /// </summary>
        public Document(IxriRia.Meta.Base.BaseGlobal gv)
        {
            FGlobal = gv;
            FKey = gv.CoreConnection.GetUniqueKey("MDOC");
            FConnectionInfo = new ConnectionInfo();
        }
        ~Document()
        {
            FGlobal = null;
            FKey = null;
            FConnectionInfo = null;
            FDiagramXML = null;
            FMetaFieldXML = null;
            FDiagramControl = null;
            FFieldDocument = null;
        }

        public string Version
        {
            get
            {
                // mVersion can be null only through the setter; both reading methods already
                // replace a missing attribute with "".
                if (mVersion == null) return "";
                else return mVersion;
            }
            set
            {
                mVersion = value;
            }
        }
        public string Key
        {
            get
            {
                return FKey;
            }
            set
            {
                // This setter stores "" for null, but the reading methods assign FKey, FName,
                // FFilePath and FDescription directly, so those can hold null after reading XML
                // that lacks the attribute.
                FKey = value == null ? "" : value;
            }
        }
        public string Name
        {
            get
            {
                return FName;
            }
            set
            {
                FName = value == null ? "" : value;
            }
        }

        
        /// <summary>
        /// 2014-07-23 添加桥表判断逻辑
        /// 桥表中两表关联之后，可能会有循环
        /// </summary>
        public bool EnableJoinLoop
        {
            get
            {
                return mEnableJoinLoop;
            }
            set
            {
                mEnableJoinLoop = value;
            }
        }
        public string FilePath
        {
            get
            {
                return FFilePath;
            }
            set
            {
                FFilePath = value == null ? "" : value;
            }
        }
        public string Description
        {
            get
            {
                return FDescription;
            }
            set
            {
                FDescription = value == null ? "" : value;
            }
        }
        public DiagramControl DiagramControl
        {
            get { return FDiagramControl; }
            set { FDiagramControl = value; }
        }
        public ConnectionInfo ConnectionInfo
        {
            get
            {
                return FConnectionInfo;
            }
            set
            {
                FConnectionInfo = value;
            }
        }
        public string DiagramXML
        {
            get { return FDiagramXML; }
        }
        public string MetaFieldXML
        {
            get { return FMetaFieldXML; }
        }
        public MetaFieldDocument FieldDocument
        {
            get { return FFieldDocument; }
            set { FFieldDocument = value; }
        }
        /// <summary>
        /// 清除挂接是根据XML字符串
        /// </summary>
        public void ClearXMlString()
        {
            // Only the two cached XML strings are reset. FieldDocument, DiagramControl, the header
            // fields and ConnectionInfo keep their values.
            FMetaFieldXML = "";
            FDiagramXML = "";
        }
        public string FilterSQL
        {
            get { return filterSQL; }
            set { filterSQL = value; }
        }
        /// <summary>
        /// Writes the full file form, including the SID attribute and the FilterSQL element.
        /// Section order is header, connection, diagram, fields, filter, and the progress status
        /// key is changed before each of the first four.
        /// </summary>
        public void WriteDocumentToFile(string filePath)
        {
            FGlobal.ProgressBar.SetProgressStatus("STATUS_META_FILE_WRITE");
            // Constructing the writer with a path creates or truncates the file at once. If an
            // export check below throws, the file keeps only what was written before the
            // exception.
            XmlTextWriter writer = new XmlTextWriter(filePath, Encoding.UTF8);
            try
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("MatrixDocument");

                writer.WriteStartElement("MetaDocumentInfo");
                writer.WriteStartAttribute("Version");
                writer.WriteValue(Version);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Key");
                writer.WriteValue(FKey);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Name");
                writer.WriteValue(FName);
                writer.WriteEndAttribute();

                // 2014-07-23 添加桥表判断逻辑
                // 桥表中两表关联之后，可能会有循环
                writer.WriteStartAttribute("EnableJoinLoop");
                // Bool.ToString gives "True" or "False". The readers lower-case the attribute
                // before comparing it with "true", so the value survives a round trip.
                writer.WriteValue(mEnableJoinLoop.ToString());
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Path");
                writer.WriteValue(FFilePath);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Description");
                writer.WriteValue(FDescription);
                writer.WriteEndAttribute();
                writer.WriteEndElement();

                FGlobal.ProgressBar.SetProgressStatus("STATUS_META_CONNECTION_WRITE");
                writer.WriteStartElement("ConnectionInfo");

                writer.WriteStartAttribute("Key");
                writer.WriteValue(FConnectionInfo.Key);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Name");
                writer.WriteValue(FConnectionInfo.Name);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Description");
                writer.WriteValue(FConnectionInfo.Description);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("SID");
                writer.WriteValue(FConnectionInfo.SID);
                writer.WriteEndAttribute();

                writer.WriteEndElement();

                FGlobal.ProgressBar.SetProgressStatus("STATUS_META_DIAGRAM_WRITE");
                writer.WriteStartElement("DiagramInfo");
                // The freshly exported diagram replaces the cached FDiagramXML, so DiagramXML
                // reflects the last write. FMetaFieldXML is not updated the same way.
                FDiagramXML = FDiagramControl.Document.GetXmlString();
                if (string.IsNullOrEmpty(FDiagramXML)) throw new Exception("Digram Export Error Data Is Nothing");

                writer.WriteCData(FDiagramXML);
                writer.WriteEndElement();

                FGlobal.ProgressBar.SetProgressStatus("STATUS_META_FIELD_WRITE");
                writer.WriteStartElement("MetaFieldInfo");
                // ExportXML first runs UpdateFormulaEx, which rewrites FormulaEx on the field
                // items, so writing a file also changes FieldDocument.
                string fieldXML = FFieldDocument.ExportXML();
                if (string.IsNullOrEmpty(fieldXML)) throw new Exception("Meta Field Info Export Error Data Is Nothing");
                writer.WriteCData(fieldXML);
                fieldXML = null;
                writer.WriteEndElement();

                writer.WriteStartElement("FilterSQL");
                // FilterSQL is null unless it was set or read, and it is written as CDATA like the
                // diagram and field payloads.
                writer.WriteCData(FilterSQL);
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
                writer.Close();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            finally
            {
                if (writer != null)
                    writer.Dispose();
            }
        }

        /// <summary>
        /// Builds the same XML as WriteDocumentToFile in memory and returns it as a string. It
        /// writes no SID attribute, no FilterSQL element and no progress updates, and it does not
        /// cache the diagram XML in FDiagramXML.
        /// </summary>
        public string GetDocumentContent()
        {
            string Result = null;
            MemoryStream ms = new MemoryStream();
            XmlTextWriter writer = null;

            try
            {
                writer = new XmlTextWriter(ms, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                writer.WriteStartElement("MatrixDocument");
                writer.WriteStartElement("MetaDocumentInfo");
                writer.WriteStartAttribute("Version");
                writer.WriteValue(Version);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Key");
                writer.WriteValue(FKey);
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Name");
                writer.WriteValue(FName);
                writer.WriteEndAttribute();

                // 2014-07-23 添加桥表判断逻辑
                // 桥表中两表关联之后，可能会有循环
                writer.WriteStartAttribute("EnableJoinLoop");
                writer.WriteValue(mEnableJoinLoop.ToString());
                writer.WriteEndAttribute();

                writer.WriteStartAttribute("Path");
                writer.WriteValue(FFilePath);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("Description");
                writer.WriteValue(FDescription);
                writer.WriteEndAttribute();
                writer.WriteEndElement();

                writer.WriteStartElement("ConnectionInfo");
                writer.WriteStartAttribute("Key");
                writer.WriteValue(FConnectionInfo.Key);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("Name");
                writer.WriteValue(FConnectionInfo.Name);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("Description");
                writer.WriteValue(FConnectionInfo.Description);
                writer.WriteEndAttribute();
                writer.WriteEndElement();

                writer.WriteStartElement("DiagramInfo");
                string XmlDiagram = "";
                // As in the file writer, an empty export from the diagram or from the field
                // document throws. The finally block then disposes the writer and stream, and no
                // string is returned.
                XmlDiagram = FDiagramControl.Document.GetXmlString();
                if (string.IsNullOrEmpty(XmlDiagram)) throw new Exception("Digram Export Error Data Is Nothing");

                writer.WriteCData(XmlDiagram);
                writer.WriteEndElement();

                writer.WriteStartElement("MetaFieldInfo");
                string XmlMetaField = FFieldDocument.ExportXML();
                if (string.IsNullOrEmpty(XmlMetaField)) throw new Exception("Meta Field Info Export Error Data Is Nothing");
                writer.WriteCData(XmlMetaField);
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();

                // The writer has left the stream positioned at its end; without rewinding,
                // ReadToEnd would return an empty string.
                ms.Seek(0, SeekOrigin.Begin);
                // Encoding.UTF8 makes the writer emit a byte order mark. StreamReader detects and
                // drops it, so the returned string starts at the XML declaration.
                using (StreamReader reader = new StreamReader(ms))
                {
                    Result = reader.ReadToEnd();
                }
            }
            finally
            {
                if (writer != null) writer.Dispose();
                if (ms != null) ms.Dispose();
            }
            return Result;
        }

        /// <summary>
        /// Reads a file written by WriteDocumentToFile. Each recognised element overwrites the
        /// matching fields, element order does not matter, and a later element with the same name
        /// wins.
        /// </summary>
        public void ReadDocumentFromFile(string filePath)
        {
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(filePath);
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // Names not listed here, including the MatrixDocument root, fall through the
                    // switch and are skipped.
                    switch (reader.Name)
                    {
                        case "MetaDocumentInfo":
                            FGlobal.ProgressBar.SetProgressStatus("STATUS_META_DOCINFO_READING");
                            // GetAttribute returns null for a missing attribute. Only the version
                            // is coerced to ""; key, name, path and description can become null.
                            this.mVersion = reader.GetAttribute("Version");
                            if (mVersion == null) mVersion = "";
                            FKey = reader.GetAttribute("Key");
                            FName = reader.GetAttribute("Name");
                            FFilePath = reader.GetAttribute("Path");
                            FDescription = reader.GetAttribute("Description");
                            string mBaq;
                            mBaq = reader.GetAttribute("EnableJoinLoop");
                            if (string.IsNullOrEmpty(mBaq)) mEnableJoinLoop = false;
                            else
                            {
                                // The comparison is case-insensitive. For example "True" or "TRUE"
                                // sets the flag, while "1", "yes" or a missing attribute clears
                                // it.
                                if (mBaq.ToLower().Equals("true")) mEnableJoinLoop = true;
                                else mEnableJoinLoop = false;
                            }
                            break;
                        case "ConnectionInfo":
                            FGlobal.ProgressBar.SetProgressStatus("STATUS_META_CONNINFO_READING");
                            // The file's SID is taken first and may be replaced below by the SID
                            // listed in the current connection list.
                            FConnectionInfo.SID = reader.GetAttribute("SID");
                            FConnectionInfo.Key = reader.GetAttribute("Key");
                            FConnectionInfo.Name = reader.GetAttribute("Name");
                            FConnectionInfo.Description = reader.GetAttribute("Description");
                            if (FGlobal.ConnectionList != null)
                            {
                                foreach (DataRow dr in FGlobal.ConnectionList.Rows)
                                {
                                    // Rows are matched on DBMS_CODE against the connection key
                                    // just read. The first match wins, and with no match the
                                    // file's SID stays.
                                    if (dr["DBMS_CODE"].ToString().Equals(FConnectionInfo.Key))
                                    {
                                        FConnectionInfo.SID = dr["DBMS_SID"].ToString();
                                        break;
                                    }
                                }
                            }
                            break;
                        case "DiagramInfo":
                            FGlobal.ProgressBar.SetProgressStatus("STATUS_META_DIAGRAM_READING");
                            // ReadElementString returns the CDATA text and moves the reader past
                            // the element's end tag, so the payload is stored whole rather than
                            // walked node by node.
                            FDiagramXML = reader.ReadElementString();
                            break;
                        case "MetaFieldInfo":
                            FGlobal.ProgressBar.SetProgressStatus("STATUS_META_FIELD_READING");
                            FMetaFieldXML = reader.ReadElementString();
                            break;
                        case "FilterSQL":
                            filterSQL = reader.ReadElementString();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are published and not rethrown. Fields assigned before the failure keep
                // their new values, so a caller cannot tell a partial read from a complete one by
                // the return.
                FGlobal.ExceptionHelper.Publish(ex);
            }
            finally
            {
                if (reader != null) reader.Close();
                reader = null;
            }
        }

        /// <summary>
        /// Parses the string form produced by GetDocumentContent. It reads neither a SID nor a
        /// FilterSQL element and reports no progress, so those values keep whatever they held
        /// before.
        /// </summary>
        public void SetDocumentContent(string strXmlValue)
        {
            Stream xml = null;
            XmlTextReader reader = null;
            try
            {
                // A null string makes GetBytes throw; like every error here, that is published
                // through ExceptionHelper and not rethrown.
                byte[] buffer = StrToByteArray(strXmlValue);

                xml = new MemoryStream(buffer);
                reader = new XmlTextReader(xml);
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "MetaDocumentInfo":
                            this.mVersion = reader.GetAttribute("Version");
                            if (mVersion == null) mVersion = "";
                            FKey = reader.GetAttribute("Key");
                            FName = reader.GetAttribute("Name");
                            FFilePath = reader.GetAttribute("Path");
                            FDescription = reader.GetAttribute("Description");
                            string mBaq = reader.GetAttribute("EnableJoinLoop");
                            if (string.IsNullOrEmpty(mBaq)) mEnableJoinLoop = false;
                            else
                            {
                                if (mBaq.ToLower().Equals("true")) mEnableJoinLoop = true;
                                else mEnableJoinLoop = false;
                            }
                            break;
                        case "ConnectionInfo":
                            // The SID is not read here, so FConnectionInfo.SID keeps its previous
                            // value and is not looked up in the connection list.
                            FConnectionInfo.Key = reader.GetAttribute("Key");
                            FConnectionInfo.Name = reader.GetAttribute("Name");
                            FConnectionInfo.Description = reader.GetAttribute("Description");
                            break;
                        case "DiagramInfo":
                            FDiagramXML = reader.ReadElementString();
                            break;
                        case "MetaFieldInfo":
                            FMetaFieldXML = reader.ReadElementString();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                FGlobal.ExceptionHelper.Publish(ex);
            }
            finally
            {
                xml = null;
                reader = null;
            }
        }

        /// <summary>
        /// UTF-8 bytes without a byte order mark, matching what an XmlTextReader over a
        /// MemoryStream expects when no other encoding is declared.
        /// </summary>
        private byte[] StrToByteArray(string str)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(str);
        }
    }
}
