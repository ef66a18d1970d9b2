/*
 * Wraps an XML configuration file that the constructor loads once and that every member then edits
 * in memory through XPath paths under the MatrixReportDesignerForWeb root. Server URL entries
 * under ServerUrls are listed, added, modified and deleted by their zero-based position in
 * document order. The three editing methods call Save themselves when they succeed and return
 * false on failure, publishing exceptions to ExceptionManager. The properties read or write
 * attributes of single nodes and never save, so callers must call Save afterwards. DataRowCount
 * and Language create their node when it is absent; the other properties throw when their node is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using IxriRia.Meta.Util;

namespace IxriRia.ComLib
{
    /// <summary>
    /// MTXConfigForWeb에 대한 요약 설명입니다.
    /// </summary>    
    public class MTXConfigForWeb
    {
        /// <summary>
        /// Path read by the constructor and written back by Save.
        /// </summary>
        private string configPath = null;
        /// <summary>
        /// The in-memory document that every read and write goes through. It is null after Close.
        /// </summary>
        private XmlDocument xmlDoc = null;

        /// <summary>
        /// Constructor
        /// </summary>           
        public MTXConfigForWeb(string configPath)
        {
            // xmlDoc is assigned before Load, so a failed load leaves an empty document, not null.
            // GetServerUrls then returns an empty list, and the DataRowCount and Language getters
            // return their defaults. The other properties, and all setters, throw
            // NullReferenceException.
            try
            {
                this.configPath = configPath;
                xmlDoc = new XmlDocument();
                xmlDoc.Load(this.configPath);
            }
            catch (Exception ex)
            {
                ExceptionManager.GetInstance().Publish(ex);
            }
        }

        /// <summary>
        /// 인스턴스를 해제한다.
        /// </summary>
        public void Close()
        {
            // Only drops the document reference and does not call Save, so unsaved changes are
            // lost. Any later member that touches xmlDoc fails; GetServerUrls catches that failure
            // and returns an empty list.
            try
            {
                if (xmlDoc != null)
                    xmlDoc = null;
            }
            catch (Exception ex)
            {
                ExceptionManager.GetInstance().Publish(ex);
            }
        }

        /// <summary>
        /// 소멸자
        /// </summary>
        ~MTXConfigForWeb()
        {
            // Close instance
            Close();
        }

        /// <summary>
        /// XmlDocument를 세이브한다.
        /// </summary>
        public void Save()
        {
            // xmlDoc is passed by ref, so the helper may replace the document instance held here.
            CommonFun.XmlSave(this.configPath, ref xmlDoc);
        }

        /// <summary>
        /// List 
        /// </summary>
        public ArrayList GetServerUrls()
        {
            // Created outside the try, so a failure still returns the list with the entries added
            // before the failing node.
            ArrayList serverUrls = new ArrayList();
            try
            {
                // Each ServerUrl element needs Name, Value and Selected attributes.
                // Convert.ToBoolean accepts "True" or "False" in any case; a missing attribute or
                // any other text throws and ends the loop.
                XmlNodeList nodeList = xmlDoc.SelectNodes("MatrixReportDesignerForWeb/ServerUrls/ServerUrl");
                foreach (XmlNode node in nodeList)
                    serverUrls.Add(new ServerUrl(node.Attributes["Name"].Value, node.Attributes["Value"].Value, Convert.ToBoolean(node.Attributes["Selected"].Value)));

                return serverUrls;
            }
            catch (Exception ex)
            {
                ExceptionManager.GetInstance().Publish(ex);
                return serverUrls;
            }
        }

        /// <summary>
        /// ServerUrl 노드를 삭제
        /// </summary>
        public bool DeleteServerUrl(int index)
        {
            // Returns false only when an exception occurs. An index that matches no entry, such as
            // -1 or one past the last, removes nothing, still saves and returns true.
            bool isSuccess = true;
            try
            {
                int i = 0;
                XmlNode parentNode = xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/ServerUrls");
                XmlNodeList nodeList = xmlDoc.SelectNodes("MatrixReportDesignerForWeb/ServerUrls/ServerUrl");
                // index counts ServerUrl elements from zero in document order, the same order as
                // GetServerUrls, so index 2 is the third entry.
                foreach (XmlNode node in nodeList)
                {
                    if (i == index)
                        parentNode.RemoveChild(node);
                    i++;
                }
                Save();
            }
            catch (Exception ex)
            {
                isSuccess = false;
                ExceptionManager.GetInstance().Publish(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// ServerUrl 노드를 Modify
        /// </summary>
        public bool SetServerUrlModify(ServerUrl serverUrl, int index)
        {
            bool isSuccess = true;
            try
            {
                int i = 0;
                XmlNodeList nodeList = xmlDoc.SelectNodes("MatrixReportDesignerForWeb/ServerUrls/ServerUrl");
                XmlNode node;
                // Every entry other than the one at index must differ from serverUrl in both Value
                // and Name. With A at 0 and B at 1, renaming index 1 to A fails, and nothing is
                // changed or saved.
                foreach (var item in nodeList)
                {
                    node = (XmlNode)item;
                    if (i != index)
                    {
                        if (serverUrl.Value == node.Attributes["Value"].Value || serverUrl.Name == node.Attributes["Name"].Value)
                        {
                            isSuccess = false;
                            break;
                        }
                    }
                    i++;
                }
                if (isSuccess)
                {
                    // An index past the end makes nodeList[index] null, so the exception handler
                    // returns false.
                    nodeList[index].Attributes["Name"].Value = serverUrl.Name;
                    nodeList[index].Attributes["Value"].Value = serverUrl.Value;
                    // Selecting makes this the only selected entry: with three entries and index
                    // 1, Selected becomes False, True, False. Deselecting changes only the entry
                    // at index.
                    if (serverUrl.Selected)
                    {
                        i = 0;
                        foreach (var item in nodeList)
                        {
                            node = (XmlNode)item;
                            node.Attributes["Selected"].Value = (i == index).ToString();
                            i++;
                        }                        
                    }
                    else
                        nodeList[index].Attributes["Selected"].Value = Convert.ToString(serverUrl.Selected);

                    Save();
                }
            }
            catch (Exception ex)
            {
                isSuccess = false;
                ExceptionManager.GetInstance().Publish(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// SetServerUrl 노드를 만든다.
        /// </summary>
        /// <param name="serverUrl"></param>
        public bool SetServerUrl(ServerUrl serverUrl)
        {
            bool isSuccess = true;
            try
            {
                XmlNodeList nodeList = xmlDoc.SelectNodes("MatrixReportDesignerForWeb/ServerUrls/ServerUrl");
                // If any existing entry has the same Value or the same Name, the method returns
                // false without appending or saving.
                foreach (XmlNode node in nodeList)
                {
                    if (serverUrl.Value == node.Attributes["Value"].Value || serverUrl.Name == node.Attributes["Name"].Value)
                    {
                        isSuccess = false;
                        break;
                    }
                    // When the new entry is selected, existing entries are set to "False", so the
                    // appended one is the only selected entry.
                    if (serverUrl.Selected)
                        node.Attributes["Selected"].Value = "False";
                }

                if (isSuccess)
                {
                    // The new element becomes the last child of ServerUrls and so takes the
                    // highest index used by the other methods. If the ServerUrls node is absent,
                    // parentNode is null and the method returns false.
                    XmlNode parentNode = xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/ServerUrls");
                    XmlElement childElem = xmlDoc.CreateElement("ServerUrl");
                    XmlAttribute attrName = xmlDoc.CreateAttribute("Name");
                    attrName.Value = serverUrl.Name;
                    childElem.Attributes.Append(attrName);
                    XmlAttribute attrValue = xmlDoc.CreateAttribute("Value");
                    attrValue.Value = serverUrl.Value;
                    childElem.Attributes.Append(attrValue);
                    XmlAttribute attrSelected = xmlDoc.CreateAttribute("Selected");
                    attrSelected.Value = Convert.ToString(serverUrl.Selected);
                    childElem.Attributes.Append(attrSelected);
                    parentNode.AppendChild(childElem);

                    Save();
                }
            }
            catch (Exception ex)
            {
                isSuccess = false;
                ExceptionManager.GetInstance().Publish(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// SQLHistory
        /// </summary>
        public int SQLHistory
        {
            get
            {
                // Neither accessor creates the SQLHistory node or its Count attribute; if either
                // is missing, NullReferenceException reaches the caller. A Count that is not an
                // integer throws FormatException.
                return Convert.ToInt32(xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/SQLHistory").Attributes["Count"].Value);
            }
            set
            {
                xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/SQLHistory").Attributes["Count"].Value = Convert.ToString(value);
            }
        }

        /// <summary>
        /// 프로그램 폼 윈도우 상태
        /// </summary>
        public string FormState
        {
            get
            {
                // FormState, FormWidth, FormHeight and FormSkinName all use attributes of the
                // single DesignerLayout node. Width and height stay strings that callers must
                // convert, and a missing node or attribute throws.
                return xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DesignerLayout").Attributes["FormState"].Value;
            }
            set
            {
                xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DesignerLayout").Attributes["FormState"].Value = value;
            }
        }

        /// <summary>
        /// 프로그램 폼 넓이
        /// </summary>
        public string FormWidth
        {
            get
            {
                return xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DesignerLayout").Attributes["Width"].Value;
            }
            set
            {
                xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DesignerLayout").Attributes["Width"].Value = value;
            }
        }

        /// <summary>
        /// 프로그램 폼 높이
        /// </summary>
        public string FormHeight
        {
            get
            {
                return xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DesignerLayout").Attributes["Height"].Value;
            }
            set
            {
                xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DesignerLayout").Attributes["Height"].Value = value;
            }
        }

        /// <summary>
        /// 스킨 이름
        /// </summary>
        public string FormSkinName
        {
            get
            {
                return xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DesignerLayout").Attributes["SkinName"].Value;
            }
            set
            {
                xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DesignerLayout").Attributes["SkinName"].Value = value;
            }
        }

        /// <summary>
        /// DataRowCount
        /// </summary>
        public int DataRowCount
        {
            get
            {
                // 1000 is used only when the DataRowCount node is absent. A node whose Value
                // attribute is missing, or whose Value is not a number, throws.
                int rowCount = 1000;
                if (xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DataRowCount") != null)
                    rowCount = Convert.ToInt32(xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DataRowCount").Attributes["Value"].Value);

                return rowCount;
            }
            set
            {
                // The first write appends an empty DataRowCount element with a Value attribute
                // under the root and then fills it, so setting 500 gives Value="500".
                if (xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DataRowCount") == null)
                {
                    XmlNode parentNode = xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb");
                    XmlElement childElem = xmlDoc.CreateElement("DataRowCount");
                    XmlAttribute attrValue = xmlDoc.CreateAttribute("Value");
                    childElem.Attributes.Append(attrValue);                    
                    parentNode.AppendChild(childElem);
                }
                xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/DataRowCount").Attributes["Value"].Value = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Language
        /// </summary>
        public int Language
        {
            get
            {
                // Returns 0 when the Language node is absent. The setter creates the node the same
                // way the DataRowCount setter does.
                if (xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/Language") == null)
                    return 0;
                else
                    return Convert.ToInt32(xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/Language").Attributes["Value"].Value);
            }
            set
            {
                if (xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/Language") == null)
                {
                    XmlNode parentNode = xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb");
                    XmlElement childElem = xmlDoc.CreateElement("Language");
                    XmlAttribute attrValue = xmlDoc.CreateAttribute("Value");
                    childElem.Attributes.Append(attrValue);
                    parentNode.AppendChild(childElem);
                }
                xmlDoc.SelectSingleNode("MatrixReportDesignerForWeb/Language").Attributes["Value"].Value = Convert.ToString(value);
            }
        }
    }
}
