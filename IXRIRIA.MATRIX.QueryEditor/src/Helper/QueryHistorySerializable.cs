/*
 * Keeps executed-query history in the user settings as a string collection, with one XML fragment
 * per entry. Saving turns an item into a QueryHistoryItem element, drops the oldest entry when the
 * list is over its limit, appends the new one and saves the settings. Loading parses every stored
 * string back into an item, in stored order with the oldest at the queue head. The reader finds
 * fields by child position, so the element order in ConvertXMLString and ConvertQueryHistoryInfo
 * must match. Errors are logged rather than thrown.
 */
using IXRIRIA.ZENRELIO.Core.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using IXRIRIA.MATRIX.QueryEditor.Model;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    public static class QueryHistorySerializable
    {
        public static void QHSerializable(QueryHistoryInfo qhItem)
        {
            try
            {
                string serializable = ConvertXMLString(qhItem);
                // The setting is null until the first entry is stored, so it is created here on
                // first use.
                if (Properties.Settings.Default.QueryHistoryList == null)
                    Properties.Settings.Default.QueryHistoryList = new System.Collections.Specialized.StringCollection();

                //맨 첨에 추가한건 맨 끝으로 빼라.
                if (Properties.Settings.Default.QueryHistoryList.Count > 100)
                {
                    // At most one entry is dropped per call, and only when the count exceeds 100.
                    // At 100 nothing is removed and the add makes 101. At 101 the oldest goes and
                    // the add brings it back to 101, so the list settles at 101.
                    Properties.Settings.Default.QueryHistoryList.RemoveAt(0);                    
                }

                Properties.Settings.Default.QueryHistoryList.Add(serializable);
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ErrorLog, string.Format("QueryHistoryInfo::QHSerializable::{0}", ex.ToString()));
            }
        }

        public static Queue<QueryHistoryInfo> QHDeSerializable()
        {
            Queue<QueryHistoryInfo> result = new Queue<QueryHistoryInfo>();
            try
            {
                if (Properties.Settings.Default.QueryHistoryList == null) return result;

                // Each stored string yields one item. A string that fails to parse still yields an
                // item, as described in ConvertQueryHistoryInfo.
                foreach (string item in Properties.Settings.Default.QueryHistoryList)
                {
                    QueryHistoryInfo qhItem = ConvertQueryHistoryInfo(item);
                    result.Enqueue(qhItem);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ErrorLog, string.Format("QueryHistoryInfo::QHDeSerializable::{0}", ex.ToString()));
            }

            return result;
        }

        /// <summary>
        /// 내용 xml로 변환
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static string ConvertXMLString(QueryHistoryInfo item)
        {
            string result = string.Empty;

            try
            {
                XmlDocument doc = null;
                doc = new XmlDocument();
                XmlNode root = doc.CreateElement("QueryHistoryItem");
                doc.AppendChild(root);

                XmlNode QueryStringNode = doc.CreateElement("QueryString");
                QueryStringNode.InnerText = item.QueryString;
                XmlNode ExcuteDateNode = doc.CreateElement("ExcuteDate");
                ExcuteDateNode.InnerText = item.ExcuteDate;
                XmlNode ConnectionNameNode = doc.CreateElement("ConnectionName");
                ConnectionNameNode.InnerText = item.ConnectionName;
                XmlNode ServerURLNode = doc.CreateElement("ServerURL");
                ServerURLNode.InnerText = item.ServerURL;

                root.AppendChild(QueryStringNode);
                root.AppendChild(ExcuteDateNode);
                root.AppendChild(ConnectionNameNode);
                root.AppendChild(ServerURLNode);

                StringWriter writer = new StringWriter();
                XmlTextWriter mem = new XmlTextWriter(writer);
                // Only the root element is written, without an XML declaration, so each entry is a
                // bare QueryHistoryItem fragment.
                root.WriteTo(mem);
                mem.Flush();
                result = writer.GetStringBuilder().ToString();
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ErrorLog, string.Format("QueryHistoryInfo::ConvertXMLString::{0}", ex.ToString()));
            }

            // On any error the empty string set above is returned, and QHSerializable stores it
            // like any other entry.
            return result;
        }

        /// <summary>
        /// 내용을 QueryHistoryInfo 로 변환
        /// </summary>
        /// <param name="xmlData"></param>
        /// <returns></returns>
        private static QueryHistoryInfo ConvertQueryHistoryInfo(string xmlData)
        {
            QueryHistoryInfo result = null;
            XmlDocument xmldoc = null;
            try
            {
                // The item is created before parsing. A parse error therefore returns it with only
                // the fields read so far, not null.
                result = new QueryHistoryInfo();
                xmldoc = new XmlDocument();
                // A null resolver stops LoadXml from fetching external DTDs or entities referenced
                // by the stored text.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(xmlData);

                XmlNode xn = xmldoc.GetElementsByTagName("QueryHistoryItem")[0];
                // Children are read by index in the order QueryString, ExcuteDate, ConnectionName,
                // ServerURL, which is the order ConvertXMLString appends them.
                result.QueryString = xn.ChildNodes[0].InnerText;
                result.ExcuteDate = xn.ChildNodes[1].InnerText;
                result.ConnectionName = xn.ChildNodes[2].InnerText;
                result.ServerURL = xn.ChildNodes[3].InnerText;
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog(Common.Constant.MODULE_NAME, MTXTrace.enDebugType.ErrorLog, string.Format("QueryHistoryInfo::QueryHistoryInfo::{0}", ex.ToString()));
            }
            return result;
        }
    }
}
