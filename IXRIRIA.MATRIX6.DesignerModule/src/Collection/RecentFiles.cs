/*
 * Tracks recently opened report files, keyed by name and kept in insertion order, and persists
 * them as XML in a string value under the current user's registry key. The list is read from the
 * registry at construction. Add changes only memory, and SaveRegistry must be called to persist.
 * Serialize writes at most MaxCount of the newest entries. GetJSonData lists every entry as a JSON
 * array, newest access first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Util;
using Microsoft.Win32;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Common;

namespace IXRIRIA.MATRIX6.DesignerModule.Collection
{
    public class RecentFiles
    {
        public int MaxCount { get; set; }

        /// <summary>
        /// Keyed by MatrixFileArgs.Name. Serialize uses insertion order to pick the newest entries.
        /// </summary>
        private OrderedDictionary _files = new OrderedDictionary();

        /// <summary>
        /// MaxCount is set before loading, but loading does not trim the list; only Serialize
        /// applies the limit.
        /// </summary>
        public RecentFiles()
        {
            MaxCount = 10;
            ReadRegistry();
        }

        /// <summary>
        /// Removing and re-adding moves a reopened file to the end, the position Serialize treats
        /// as newest. For example, with A, B and C stored, adding B again gives A, C, B.
        /// </summary>
        public void Add(MatrixFileArgs item)
        {
            if (_files.Contains(item.Name))
                _files.Remove(item.Name);

            item.AccessDate = DateTime.Now;
            _files.Add(item.Name, item);
        }

        /// <summary>
        /// The text begins with a utf-16 XML declaration because it is written to a StringBuilder.
        /// It is read back through a StringReader, which ignores that encoding.
        /// </summary>
        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false); //bom 사용하지 않음
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.Indent = true;

            XmlWriter writer = XmlWriter.Create(sb, settings);

            writer.WriteStartElement("RecentFiles");

            // Entries are written in insertion order, not by access date. Only the last MaxCount
            // entries, which are the most recently added, are written.
            int start = Math.Max(0, _files.Count - MaxCount);
            for (int i = start; i < _files.Count; i++)
            {
                MatrixFileArgs reportFile = (MatrixFileArgs)_files[i];
                reportFile.Serialize(writer);

                // The check runs after writing and stops once MaxCount entries have been written.
                if (MaxCount <= i - start + 1)
                {
                    break;
                }
            }

            writer.WriteEndElement();
            writer.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Builds a new dictionary from MatrixFileArgs elements anywhere in the text. Null or empty
        /// input gives an empty dictionary. A parse error is logged, and the entries read before it
        /// are returned.
        /// </summary>
        public static OrderedDictionary Deserialize(string xmltext)
        {
            OrderedDictionary orderDic = new OrderedDictionary();
            try
            {
                if (!string.IsNullOrEmpty(xmltext))
                {
                    StringReader sr = new StringReader(xmltext.Trim());
                    XmlReader writer = XmlReader.Create(sr);

                    while (writer.Read())
                    {
                        if (writer.NodeType == XmlNodeType.Element)
                        {
                            if (writer.Name == "MatrixFileArgs")
                            {
                                MatrixFileArgs recentFile = MatrixFileArgs.Deserialize(writer);
                                if (!orderDic.Contains(recentFile.Code))
                                    orderDic.Add(recentFile.Name, recentFile);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return orderDic;
        }

        /// <summary>
        /// Stores the serialized list, at most MaxCount entries, as the RecentFiles value.
        /// CreateSubKey opens the key or creates it, and errors are only logged.
        /// </summary>
        public void SaveRegistry()
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, "SaveRegistry start");
                string xmlData = Serialize();

                RegistryKey myKey = Registry.CurrentUser.CreateSubKey(@"Software\IXRIRIA\belveLia");
                if (myKey != null)
                {
                    myKey.SetValue("RecentFiles", xmlData);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the in-memory list with the stored one when the key exists. A missing value
        /// reads as empty text and so gives an empty list. When the key itself is absent, the
        /// current list is kept.
        /// </summary>
        public void ReadRegistry()
        {
            try
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, "ReadRegistry start");
                RegistryKey myKey = Registry.CurrentUser.OpenSubKey(@"Software\IXRIRIA\belveLia");
                if (myKey != null)
                {
                    string strVal = myKey.GetValue("RecentFiles", "").ToString();
                    _files = Deserialize(strVal);
                    if (_files == null)
                        _files = new OrderedDictionary();
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Sorts a copy by AccessDate, descending, and emits REPORT_NAME and REPORT_CODE pairs. For
        /// example, an entry opened at 10:05 comes before one opened at 10:00. An empty list gives
        /// [].
        /// </summary>
        public string GetJSonData()
        {
            StringBuilder sb = new StringBuilder();

            var sortedDict =
                (from entry in _files.Cast<DictionaryEntry>() 
                 orderby ((MatrixFileArgs)(entry.Value)).AccessDate descending
                 select entry).ToDictionary(d => d.Key, d => d.Value);

            if (sortedDict != null)
            {
                sb.Append("[");

                int idx = 0;
                foreach (KeyValuePair<object, object> item in sortedDict)
                {
                    var f = (MatrixFileArgs)item.Value;

                    if (0 < idx)
                        sb.Append(",");
                    sb.Append("{");
                    sb.Append(string.Format("\"REPORT_NAME\" : \"{0}\", \"REPORT_CODE\" : \"{1}\"", f.Name, f.Code));
                    sb.Append("}");
                    idx++;
                }

                sb.Append("]");
            }

            return sb.ToString();
        }
    }

}
