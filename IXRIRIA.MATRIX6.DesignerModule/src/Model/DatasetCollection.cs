/*
 * Holds a document's data sources keyed by Code and moves them to and from XML. The string form is
 * a Document element with a Version attribute and DataSource children: Serialize() writes it and
 * Deserialize(string) reads it back. The XmlReader and XmlWriter pair instead read DataSet
 * elements and write a DataSets element inside a larger stream. For iMETA sources, both readers
 * rebuild the MetaLayout from SourceXML and, when a MatrixModel is given, pass matching
 * LanguageTable entries to SetResourceString. The lookups match by dataset Name (GetDataSet also
 * by Code) and accept '*' patterns, and GetNewDatasetName appends a counter to make a name unused.
 */
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// DataSet 목록
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class DatasetCollection : Dictionary<string, DatasetModel>, IDisposable
    {
        /// <summary>
        /// DataSet Version
        /// </summary>
        public string DataSetVersion { get; set; }

        /// <summary>
        /// Controll 리소스 해제
        /// </summary>
        public void Dispose()
        {
            // Each DatasetModel is disposed, but the entries stay in the dictionary afterwards.
            foreach (var item in this)
                item.Value.Dispose();

        }

        /// <summary>
        /// DataSetCollection을 Xml문자열로부터 구성
        /// </summary>
        /// <param name="xmltext">원본 문자열</param>
        /// <returns>DataSetCollection</returns>
        public static DatasetCollection Deserialize(string xmltext,MatrixModel model=null )
        {
            // Null or empty text gives an empty collection. Any error is logged and thrown on to
            // the caller, so no partly read collection is returned.
            DatasetCollection datasets = new DatasetCollection();

            try
            {

                // Empty input skips parsing and leaves DataSetVersion null.
                if (!string.IsNullOrEmpty(xmltext))
                {
                    XDocument doc = XDocument.Parse(xmltext);
                    // The root must be named Document and must carry a Version attribute. If
                    // either is absent, the Value access throws a NullReferenceException, which
                    // the catch logs and rethrows.
                    XElement xDocument = doc.Element("Document");
                    //DataSet Version
                    datasets.DataSetVersion = xDocument.Attribute("Version").Value.ToString();
                    // Descendants finds DataSource elements at any depth, not only directly under
                    // DataSourceList where Serialize() writes them. Document order becomes
                    // insertion order.
                    foreach (XElement eleDataset in doc.Descendants("DataSource"))
                    {
                        DatasetModel dataset = new DatasetModel();
                        // Code, Type, Name and Connection are read with Attribute(...).Value, so
                        // each is required and a missing one fails the whole load. The optional
                        // attributes below fall back to the defaults given to
                        // XMLReadHelper.GetAttribute.
                        dataset.Code = eleDataset.Attribute("Code").Value;
                        //code가없거나.empty면 unique key 생성
                        if (string.IsNullOrEmpty(dataset.Code))
                            dataset.Code = MTXEncoder.GetUniqueKey("DS");
                        // Type must be an enDataSourceType member name; an unknown name throws and
                        // fails the load.
                        dataset.SourceType = (enDataSourceType)Enum.Parse(typeof(enDataSourceType), eleDataset.Attribute("Type").Value);
                        dataset.Name = eleDataset.Attribute("Name").Value;
                        dataset.ConnectionCode = eleDataset.Attribute("Connection").Value;
                        dataset.ConnectionName = XMLReadHelper.GetAttribute(eleDataset, "ConnectionName", "");
                        dataset.SelectedSchemaName = XMLReadHelper.GetAttribute(eleDataset, "SelectedSchemaName", "");
                        dataset.LoadRefresh = XMLReadHelper.GetAttribute(eleDataset, "LoadRefresh", false);
                        // DBType is stored as an integer and cast straight to enDBType. A missing
                        // attribute gives 1, and an integer with no named member is kept as it is.
                        dataset.DBType = (enDBType)XMLReadHelper.GetAttribute(eleDataset, "DBType", 1);
                        dataset.OwnerCode = XMLReadHelper.GetAttribute(eleDataset, "OwnerCode", "");
                        dataset.ServiceID = XMLReadHelper.GetAttribute(eleDataset, "ServiceID", "");
                        // Child elements are matched by local name in any order. Unknown children
                        // are ignored, and a repeated child overwrites the earlier value.
                        foreach (XElement element in eleDataset.Elements())
                        {
                            if (element.Name.LocalName == "Body")
                            {
                                // Body and SQL are stored AES-encrypted (as Serialize writes them) whenever UseiBIG is true,
                                // whatever the source type.
                                if (dataset.UseiBIG)
                                    dataset.SourceXML = MTXEncoder.Decrypt(enEncodeType.AES128, element.Value);
                                else
                                    dataset.SourceXML = element.Value;
                            }
                            else if (element.Name.LocalName == "SQL")
                            {
                                if (dataset.UseiBIG)
                                    dataset.SourceSQL = MTXEncoder.Decrypt(enEncodeType.AES128, element.Value);
                                else
                                {
                                    // With UseiBIG false, Query sources keep their SQL text as
                                    // written. Other source types depend on the global setting, so
                                    // the same file reads differently under the two
                                    // DisableMetaServer values.
                                    if (dataset.SourceType == enDataSourceType.Query)
                                        dataset.SourceSQL = element.Value;
                                    else
                                    {
                                        //DisableMetaServer 여부에 따라 SQL 생성 다르게 한다.
                                        if (!Global.Property.DisableMetaServer)
                                            dataset.SourceSQL = element.Value;
                                        else
                                            dataset.SourceSQL = MTXEncoder.Decrypt(enEncodeType.AES128, element.Value);
                                    }
                                }
                            }
                            else if (element.Name.LocalName == "ExecuteXML")
                            {
                                dataset.ExecuteXML = element.Value;
                            }
                            else if (element.Name.LocalName == "RequestData")
                            {
                                dataset.RequestData = element.Value;
                            }
                        }
                        #region iMETA 설계 정보를 SourceXML에서 뽑아서 iMETA모델을 만든다.
                        // This runs after the child loop, so SourceXML already holds the decrypted
                        // Body when it is parsed here.
                        if (dataset.SourceType == enDataSourceType.iMETA)
                        {
                            //iMETA 수정 View에서 사용함.
                            dataset.SourceXML = dataset.SourceXML.Replace(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>", "");
                            // SourceXML has just had the UTF-8 declaration text removed. That
                            // stripped text is what MetaLayoutArgs parses and also what stays
                            // stored on the dataset.
                            dataset.MetaLayout = MetaLayoutArgs.Deserialize(dataset.SourceXML);
                            // The dataset's connection code is set on the layout after parsing.
                            dataset.MetaLayout.ConnectionCode = dataset.ConnectionCode;
                            if (model != null)
                            {
                                foreach (MetaItemBase item in dataset.MetaLayout.SelectedItems)
                                {
                                    // Only selected items whose MetaitemCode is a key of the
                                    // model's LanguageTable are passed on. Example: for an item
                                    // with code M01 and a table entry under M01, the item's
                                    // Description and that entry go to SetResourceString.
                                    if (model.Property.LanguageTable.ContainsKey(item.MetaitemCode))
                                        model.Property.SetResourceString(item.Description, model.Property.LanguageTable[item.MetaitemCode]);
                                }
                            }
                        }
                        #endregion
                        // A duplicate Code makes Add throw, which fails the load.
                        datasets.Add(dataset.Code, dataset);
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged under the module's trace name, and the bare
                // throw then keeps the original stack trace.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
                throw;
            }
            return datasets;
        }

        /// <summary>
        /// Xml Reader를 사용해서 Dataset을 구성한다.
        /// </summary>
        /// <param name="reader">Xml Reader</param>
        /// <returns>DatasetCollection</returns>
        public static DatasetCollection Deserialize(XmlReader reader, MatrixModel model = null)
        {
            // As with the string overload, parse errors and duplicate codes reach the caller; this
            // one does not log them.
            DatasetCollection datasets = new DatasetCollection();
            // Reading starts from the reader's current position. Each DataSet element goes to
            // DatasetModel.Deserialize, which decides where the reader ends up. The first element
            // with any other name, or the DatasetReference end tag, ends the loop and leaves the
            // reader there for the caller.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "DataSet")
                    {
                        DatasetModel dataset = DatasetModel.Deserialize(reader);
                        // Unlike the string overload, no XML declaration is removed here, and
                        // SourceXML is left unchanged on the model.
                        if (dataset.SourceType == enDataSourceType.iMETA)
                        {
                            dataset.MetaLayout = MetaLayoutArgs.Deserialize(dataset.SourceXML);
                            dataset.MetaLayout.ConnectionCode = dataset.ConnectionCode;
                            if (model != null)
                            {
                                foreach (MetaItemBase item in dataset.MetaLayout.SelectedItems)
                                {
                                    if (model.Property.LanguageTable.ContainsKey(item.MetaitemCode))
                                        model.Property.SetResourceString(item.Description, model.Property.LanguageTable[item.MetaitemCode]);
                                }
                            }
                        }
                        // Codes come from DatasetModel.Deserialize. A repeated code throws from
                        // Add, and the partly built collection is not returned.
                        datasets.Add(dataset.Code, dataset);
                    }
                    else
                        break;
                }
                // Other end tags, such as a DataSet's own closing tag, are passed over.
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    if (reader.Name == "DatasetReference")
                        break;
                }
            }
            return datasets;
        }

        /// <summary>
        /// DatasetCollection을 Xml로 Serialize 함
        /// XmlWriter를 사용한다.
        /// </summary>
        /// <returns></returns>
        public void Serialize(XmlWriter writer)
        {
            // Output goes into the caller's writer without closing it. Models are written in
            // dictionary order with false as the second argument, whereas Serialize() passes true.
            writer.WriteStartElement("DataSets");
            foreach (var item in this)
                item.Value.Serialize(writer, false);
            writer.WriteEndElement();
        }

        /// <summary>
        /// DatasetCollection을 Xml로 Serialize 함
        /// </summary>
        /// <returns>serialized xml string</returns>
        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.Indent = true;
            XmlWriter writer = XmlWriter.Create(sb, settings);
            // Document with a Version attribute is the root that Deserialize(string) requires.
            writer.WriteStartElement("Document");
            writer.WriteAttributeString("Version", DataSetVersion);
            writer.WriteStartElement("DataSourceList");
            foreach (var item in this)
                item.Value.Serialize(writer, true);
            writer.WriteEndElement();//DataSources
            writer.WriteEndElement();//Document
            // Close flushes the buffered output into sb; reading sb earlier could give incomplete
            // XML.
            writer.Close();

            return sb.ToString();
        }

        /// <summary>
        /// 지정이름을 가지는 Dataset 컬렉션 반환
        /// </summary>
        /// <param name="names">Dataset 이름</param>
        /// <returns>Dataset컬렉션</returns>
        public DatasetCollection GetDataSets(params string[] names)
        {
            // The result is a new collection keyed by Code that shares the same DatasetModel
            // instances. Names are matched exactly against Name, and every dataset with that name
            // is taken: two datasets both named A, under codes DS1 and DS2, are both returned. A
            // name that matches nothing adds nothing, and no names gives an empty collection.
            DatasetCollection datasets = new DatasetCollection();
            foreach (string name in names)
            {
                // A "*" entry anywhere in the list replaces whatever was collected with every
                // dataset and ends the scan, so ("A", "*") returns all datasets.
                if (name == "*")
                {
                    datasets.Clear();
                    foreach (var item in this)
                    {
                        datasets.Add(item.Key, item.Value);
                    }
                    break;
                }
                foreach (var item in this)
                {
                    // ContainsKey skips datasets already added by an earlier repeat of the same
                    // name.
                    if (item.Value.Name == name)
                        if (!datasets.ContainsKey(item.Key))
                            datasets.Add(item.Key, item.Value);
                }
            }
            return datasets;

        }
        /// <summary>
        /// 지정이름을 가지는 Dataset 컬렉션 반환
        /// </summary>
        /// <param name="names">Dataset 이름</param>
        /// <returns>Dataset컬렉션</returns>
        public DatasetCollection GetDataSets(string names)
        {
            // Null or empty input returns null rather than an empty collection.
            if (string.IsNullOrEmpty(names))
                return null;
            // All or * becomes a comma-joined list of every Name, which the array overload below
            // then resolves.
            if (names == "All" || names == "*")
            {
                names = "";
                foreach (var item in this)
                {
                    if (!string.IsNullOrEmpty(names))
                        names += ",";
                    names += item.Value.Name;
                }
            }
            else if (names.Contains('*'))
            {
                // Only the first '*' splits the pattern, and matching is case-insensitive because
                // both sides go through ToUpper. Examples: *SALES* keeps names containing SALES,
                // *SUM keeps names ending in SUM, SALES* keeps names starting with SALES, and S*M
                // keeps names that start with S and end with M.
                int aser = names.IndexOf('*');
                string filter1 = "";
                string filter2 = "";
                Dictionary<string, DatasetModel> dsList = null;
                if (names.StartsWith("*") && names.EndsWith("*"))
                {
                    // Trim removes all leading and trailing asterisks, so **SALES** behaves like
                    // *SALES*.
                    filter1 = names.Trim(new char[] { '*' }).ToUpper();
                    dsList = this.Where(x => x.Value.Name.ToUpper().Contains(filter1)).ToDictionary(r => r.Key, r => r.Value);
                }
                else if (names.StartsWith("*"))
                {
                    filter1 = names.Substring(aser + 1).ToUpper();
                    dsList = this.Where(x => x.Value.Name.ToUpper().EndsWith(filter1)).ToDictionary(r => r.Key, r => r.Value);
                }
                else if (names.EndsWith("*"))
                {
                    filter1 = names.Substring(0, aser).ToUpper();
                    dsList = this.Where(x => x.Value.Name.ToUpper().StartsWith(filter1)).ToDictionary(r => r.Key, r => r.Value);
                }
                else
                {
                    filter1 = names.Substring(0, aser).ToUpper();
                    filter2 = names.Substring(aser + 1).ToUpper();
                    dsList = this.Where(x => x.Value.Name.ToUpper().StartsWith(filter1) && x.Value.Name.ToUpper().EndsWith(filter2)).ToDictionary(r => r.Key, r => r.Value);
                }

                // The matches are turned back into a comma-joined name list so that the array
                // overload does the final exact-name lookup. That lookup again returns every
                // dataset sharing a matched name.
                names = "";
                foreach (var item in dsList)
                {
                    if (!string.IsNullOrEmpty(names))
                        names += ",";
                    names += item.Value.Name;
                }
            }
            // Splitting on both ',' and '@' lets a caller write A,B or A@B. Spaces are not
            // trimmed, so "A, B" looks for " B".
            return GetDataSets(names.Split(new char[] { ',', '@' }));
        }

        /// <summary>
        /// 지정이름 또는 코드를 가지는 Dataset 반환
        /// </summary>
        /// <param name="name">Dataset 이름 또는 코드</param>
        /// <returns>Dataset</returns>
        public DatasetModel GetDataSet(string name)
        {
            DatasetModel data = null;
            // The scan never stops early. When several datasets share the name, or one's Name
            // equals another's Code, the last one enumerated is returned; no match gives null.
            foreach (var item in this)
            {
                if (item.Value.Name == name || item.Value.Code == name)
                    data = item.Value;
            }
            return data;
        }

        /// <summary>
        /// 새로운 DataSource 이름을 반환함
        /// </summary>
        /// <param name="newName">원본이름</param>
        /// <param name="maxIndex">최대 중복 갯수</param>
        /// <returns>변경된 이름</returns>
        public string GetNewDatasetName(string newName, int maxIndex = 1000)
        {
            string NewDatasetName = newName;
            List<string> nameList = new List<string>();
            foreach (var item in this)
            {
                nameList.Add(item.Value.Name);
            }
            // Comparison is case-sensitive. Example: with Sales and Sales(1) taken, newName Sales
            // gives Sales(2), and an unused newName is returned unchanged. If every suffix up to
            // maxIndex is taken, the loop ends on Sales(maxIndex), which is returned even though
            // it exists. A maxIndex of 0 or less returns newName itself.
            if (nameList.Contains(NewDatasetName))
            {
                for (int i = 1; i <= maxIndex; i++)
                {
                    NewDatasetName = string.Format("{0}({1})", newName, i);
                    if (!nameList.Contains(NewDatasetName))
                        break;
                }

            }
            return NewDatasetName;
        }


    }
}
