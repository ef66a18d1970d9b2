/*
 * Keeps a history of executed queries in an XML file under EditorManager.Instance.TempFilePath:
 * one root element holds one data element per entry, and each entry has four attributes for the
 * query, execution time, connection name and server address. AddData reads the file, appends the
 * entry or refreshes the last entry when the same query repeats, drops the oldest entry once the
 * list is past EditorManager.Instance.QueryHistoryCount, and writes the list back. RefreshData
 * trims entries older than CompareDate days from the front of a list in place, so it expects the
 * oldest entries first, which is the order AddData appends in. ReadData, WriteData, RefreshData
 * and AddData log exceptions instead of throwing them. A missing or unreadable file therefore
 * reads as an empty list, and a failure partway through yields the entries read so far.
 */
#region using directives

using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.WPF.Common.Interfaces;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.Common.Others;
using System.Collections.Generic;
using System.Globalization;

#endregion

namespace IXRIRIA.WPF.QueryEditor.Managers
{
    public class QueryHistoryManager : ISingletonManager<QueryHistoryManager>
    {
        #region Member Variables

        /// <summary>
        /// Created on the first access to Instance and reused after that.
        /// </summary>
        private static QueryHistoryManager instance = null;

        /// <summary>
        /// WriteData and ReadData join this name to EditorManager.Instance.TempFilePath with a
        /// backslash.
        /// </summary>
        private static readonly string FILE_NAME = "query_history_data.db";

        /// <summary>
        /// Attribute names for each entry, in the same order as the QueryHistoryData constructor
        /// arguments ReadData passes them to.
        /// </summary>
        public static readonly string[] COLUMN_NAMES = {
            "Query",
            "ExecuteDate",
            "ConnName",
            "ServerAddr"
        };

        /// <summary>
        /// Index 0 names the root element and index 1 names each entry element.
        /// </summary>
        private static readonly string[] XML_ELEMENT_NAMES = {
            "QBHRoot",
            "QBHData"
        };

        /// <summary>
        /// AddData formats dates with this culture's FullDateTimePattern and RefreshData parses
        /// them with the same culture, so the written text and the parsed text stay in step.
        /// </summary>
        private CultureInfo cultureInfo = null;

        /// <summary>
        /// Age limit in days for RefreshData, 20 by default.
        /// </summary>
        private int compareDate = 20;

        private QueryHistoryManager()
        {
            cultureInfo = new CultureInfo("en-US");
            // A CultureInfo made with new is not read-only, so its pattern can be replaced here;
            // the pattern is 24-hour with the year first.
            cultureInfo.DateTimeFormat.FullDateTimePattern = "yyyy-MM-dd HH:mm:ss";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Explicit interface member that forwards to the static Instance.
        /// </summary>
        QueryHistoryManager ISingletonManager<QueryHistoryManager>.Instance
        {
            get
            {
                return Instance;
            }
        }

        public static QueryHistoryManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QueryHistoryManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// Write-only; the new value takes effect on the next RefreshData call.
        /// </summary>
        public int CompareDate
        {
            set
            {
                this.compareDate = value;
            }
        }

        #endregion

        #region QueryHistory관련 파일 처리

        /// <summary>
        /// QueryHistory를 XML파일로 Write합니다.
        /// </summary>
        /// <param name="historyDataList"></param>
        public void WriteData(List<QueryHistoryData> historyDataList)
            {
            // The whole document is built in memory before the file is opened, so a failure while
            // building leaves the existing file untouched.
            try
            {
                XElement xRootNode = new XElement(XML_ELEMENT_NAMES[0]);
                XDocument xDocument = new XDocument(xRootNode);

                XElement xDataNode = null;
                foreach (QueryHistoryData data in historyDataList)
                {
                    xDataNode = new XElement(XML_ELEMENT_NAMES[1]);
                    // SetAttributeValue with a null value leaves that attribute out, and ReadData
                    // then stops at this entry.
                    xDataNode.SetAttributeValue(COLUMN_NAMES[0], data.Query);
                    xDataNode.SetAttributeValue(COLUMN_NAMES[1], data.ExecuteDate);
                    xDataNode.SetAttributeValue(COLUMN_NAMES[2], data.ConnName);
                    xDataNode.SetAttributeValue(COLUMN_NAMES[3], data.ServerAddr);

                    xRootNode.Add(xDataNode);
                }

                // StreamWriter truncates any existing file; only the root element is written,
                // without an XML declaration.
                using (StreamWriter rd = new StreamWriter(string.Format(@"{0}\{1}", EditorManager.Instance.TempFilePath, FILE_NAME)))
                {
                    rd.Write(xRootNode.ToString());
                }
            }
            catch (Exception ex)
            {
                // Callers get no sign that the file was not written.
                MTXTrace.WriteLog("QueryHistoryManager_WriteData", MTXTrace.enDebugType.DEBUG_EXCEPTION, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Query History를 파일에서 Read합니다.
        /// </summary>
        /// <returns></returns>
        public List<QueryHistoryData> ReadData()
        {
            // Returned even after a failure, holding whatever entries were parsed before it.
            List<QueryHistoryData> historyDataList = new List<QueryHistoryData>();

            // Declared outside the try so that finally can close it.
            TextReader reader = null;
            try
            {
                string xmlString = string.Empty;
                QueryHistoryData iceberg = null;

                // XML Parse Error를 회피하기 위해 using directive를 추가한다.
                using (StreamReader rd = new StreamReader(string.Format(@"{0}\{1}", EditorManager.Instance.TempFilePath, FILE_NAME)))
                {
                    // XDocument.Load(string uri)의 이슈로 인해 사용한다.
                    xmlString = rd.ReadToEnd();
                }

                reader = new StringReader(xmlString);

                XDocument xDocument = XDocument.Load(reader);
                // The first node is taken as the root; if it is not an element, the cast yields
                // null and the loop throws into the catch.
                foreach (XElement element in (xDocument.FirstNode as XElement).Elements(XML_ELEMENT_NAMES[1]))
                {
                    // A missing attribute makes Attribute return null, so reading .Value throws
                    // and ends the loop, keeping the entries added before it.
                    iceberg = new QueryHistoryData(element.Attribute(COLUMN_NAMES[0]).Value,
                                                   element.Attribute(COLUMN_NAMES[1]).Value,
                                                   element.Attribute(COLUMN_NAMES[2]).Value,
                                                   element.Attribute(COLUMN_NAMES[3]).Value);
                    historyDataList.Add(iceberg);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryHistoryManager_ReadData", MTXTrace.enDebugType.DEBUG_EXCEPTION, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }

            return historyDataList;
        }

        /// <summary>
        /// Query History의 데이터를 설정값 DAY를 참조하여 삭제합니다.
        /// </summary>
        /// <param name="historyDataList"></param>
        public void RefreshData(List<QueryHistoryData> historyDataList)
        {
            try
            {
                // Now is read once, so every entry is measured against the same instant.
                DateTime now = DateTime.Now;
                int removeTargetCount = 0;
                foreach (QueryHistoryData data in historyDataList)
                {
                    // Text that does not parse throws FormatException, which is caught before
                    // RemoveRange runs, so nothing is removed.
                    DateTime target = DateTime.Parse(data.ExecuteDate, cultureInfo);
                    // With compareDate 20, an entry 20.5 days old gives TotalDays 20.5 and is
                    // counted, while an entry exactly 20 days old is kept.
                    if (this.compareDate < now.Subtract(target).TotalDays)
                    {
                        removeTargetCount++;
                    }
                    else
                    {
                        // Counting stops at the first recent entry, so only a leading run of old
                        // entries is removed.
                        break;
                    }
                }
                // Removal waits until after the loop, because a List cannot be changed while it is
                // being enumerated.
                historyDataList.RemoveRange(0, removeTargetCount);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryHistoryManager_RefreshData", MTXTrace.enDebugType.DEBUG_EXCEPTION, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        /// <summary>
        /// Query History를 Clear합니다.
        /// </summary>
        /// <param name="historyDataList"></param>
        public void ClearData(List<QueryHistoryData> historyDataList)
        {
            // Empties the caller's list in place, then saves the empty list to the file.
            historyDataList.Clear();
            WriteData(historyDataList);
        }

        public void AddData(string query, DateTime executeDate, string connName, string serverAddr)
        {
            try
            {
                // Uses the custom pattern string directly, so the stored text matches what
                // RefreshData parses with cultureInfo.
                QueryHistoryData data = new QueryHistoryData(query, executeDate.ToString(cultureInfo.DateTimeFormat.FullDateTimePattern), connName, serverAddr);
                // The file is re-read on every add, so entries persisted by earlier calls are kept
                // no matter what list a caller holds.
                List<QueryHistoryData> historyDataList = ReadData();
                if (historyDataList.Count > 0)
                {
                    QueryHistoryData lastData = historyDataList.Last();
                    // Case-sensitive string equality; repeating the last query updates its time,
                    // connection and server instead of adding a row.
                    if (lastData.Query != data.Query)
                    {
                        historyDataList.Add(data);
                    }
                    else
                    {
                        lastData.ExecuteDate = data.ExecuteDate;
                        lastData.ConnName = data.ConnName;
                        lastData.ServerAddr = data.ServerAddr;
                    }
                }
                else
                {
                    historyDataList.Add(data);
                }

                // Only one entry is removed per call: with a limit of 3 and 5 stored entries,
                // adding a sixth writes back 5.
                if (historyDataList.Count > EditorManager.Instance.QueryHistoryCount)
                {
                    historyDataList.RemoveAt(0);
                }
                WriteData(historyDataList);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("QueryHistoryManager_AddData", MTXTrace.enDebugType.DEBUG_EXCEPTION, ExceptionBuilder.Instance.BuildErrorMessage(ex));
            }
        }

        #endregion
    }
}
