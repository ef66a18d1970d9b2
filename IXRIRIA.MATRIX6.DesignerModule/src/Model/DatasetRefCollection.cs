/*
 * Keeps a document's dataset references in a list and finds them by position or by target. A
 * target is identified by a Sheet!Address string that GetRefAddress builds from the values
 * InvokeHelper returns for the target's Address and its Parent's Name. Lookup by object therefore
 * compares these strings rather than object identity. Deserialize reads Reference elements from a
 * shared XmlReader, and Serialize writes them back inside a References element.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Collections.Generic;
using System.Xml;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// Dataset Reference 컬렉션
    /// </summary>
    public class DatasetRefCollection : List<DatasetRef>, IDisposable
    {
        /// <summary>
        /// Target 으로 Dataset Reference 조회
        /// </summary>
        /// <param name="key"></param>
        /// <returns>DataSetRef</returns>
        public DatasetRef this[object key]
        {
            get
            {
                DatasetRef datasetRef = null;
                try
                {
                    // Any failure while building either address, such as a property value that is
                    // not a string, is swallowed and gives null. The first item with an equal
                    // address wins.
                    string keyaddr = GetRefAddress(key, InvokeHelper.GetPropertyValue(key, "Parent"));

                    foreach (DatasetRef item in this)
                    {
                        string targetaddr = GetRefAddress(item.Target, InvokeHelper.GetPropertyValue(item.Target, "Parent"));
                        if (keyaddr == targetaddr)
                        {
                            datasetRef = item;
                            break;
                        }
                    }
                }
                catch
                { }
                return datasetRef;
            }
        }

        /// <summary>
        /// 인덱스로 가져오기
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public DatasetRef this[int index]
        {
            get
            {
                DatasetRef datasetRef = null;
                try
                {
                    // The index is counted by walking the list. An index past the end, or a
                    // negative one, returns the last item, and an empty list returns null. Errors
                    // are logged, not thrown.
                    int idx = 0;
                    foreach (DatasetRef item in this)
                    {
                        datasetRef = item;
                        if (idx == index)
                            break;
                        idx++;
                    }
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Exception, ex.ToString());
                }
                return datasetRef;
            }
        }

        /// <summary>
        /// Controll 리소스 해제
        /// </summary>
        public void Dispose()
        {
            foreach (DatasetRef item in this)
                item.Dispose();
        }

        /// <summary>
        /// Set DataSet Reference String(SheetName + Target Address)
        /// </summary>
        /// <param name="target"></param>
        /// <param name="targetSheet"></param>
        /// <returns></returns>
        public static string GetRefAddress(object target, object targetSheet)
        {
            // Example: a target whose Address is $B$2, on a sheet named Data, gives Data!$B$2. The
            // string casts throw if either value is not a string.
            string address = (string)InvokeHelper.GetPropertyValue(target, "Address");
            string sheetName =(string)InvokeHelper.GetPropertyValue(targetSheet, "Name");
            return string.Format("{0}!{1}", sheetName, address);
        }

        /// <summary>
        /// Xml Reader를 사용해서 Dataset Reference를 구성한다.
        /// </summary>
        /// <param name="reader">Xml Reader</param>
        /// <returns>DatasetRefCollection</returns>
        public static DatasetRefCollection Deserialize(XmlReader reader)
        {
            
            DatasetRefCollection collection = new DatasetRefCollection();
            // Reading starts from the current position, and DatasetRef.Deserialize consumes each
            // Reference. The loop stops at the References end tag, at any node named Dataset
            // (start or end tag), or at the end of input.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Reference")
                    {
                        collection.Add(DatasetRef.Deserialize(reader));
                    }
                }
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "References")
                    break;
                if (reader.Name == "Dataset")
                    break;
            }
            return collection;
        }

        /// <summary>
        /// DatasetRefCollection을 Xml로 Serialize 함
        /// XmlWriter를 사용한다.
        /// </summary>
        /// <returns></returns>
        public void Serialize(XmlWriter writer)
        {
            // Items are written in list order under References, the end tag that Deserialize stops
            // at.
            writer.WriteStartElement("References");
            foreach (DatasetRef item in this)
                item.Serialize(writer);
            writer.WriteEndElement();
        }
    }
}
