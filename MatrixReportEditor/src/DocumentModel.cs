/*
 * Holds the in-memory model of a report designer document: control elements, variables, session
 * variables, client script, server scripts, data sources and connection options. DeSerialization
 * walks the XML section by section with XmlReader to fill these collections, while Serialization
 * writes back only the client script, server scripts and data sources. The create, copy, rename
 * and delete methods keep script and data source names unique within their collection and raise
 * OnCreateElement or OnDeleteElement so tree views can follow. getHierarchyControlTree turns the
 * flat control list into a parent/child tree of ControlTreeNode items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Runtime.InteropServices;
using IXRIRIA.ZENRELIO.Core;
using MatrixReportEditor;
using System.Security.Cryptography;
using Timer = System.Windows.Forms.Timer;


namespace MatrixReportEditor
{
    /// <summary>
    /// Repot Designer의 디자인 정보가 표현된 XML문서를 모델링한다.
    /// </summary>
    [ComVisible(false)]
    public class DocumentModel
    {
        #region 멤버변수

        /// <summary>
        /// Static, so it is shared by every DocumentModel rather than held per instance;
        /// Serialization upper-cases data source column names only when this equals 6.
        /// </summary>
        private static int mCANVAS_VERSION = 5;

        /// <summary>
        /// Filled from the Elements section on load and never written back by Serialization.
        /// </summary>
        List<ControlElement> mControlList;
        /// <summary>
        /// Variable names from the Variables section; reset on each DeSerialization.
        /// </summary>
        List<string> mVariables;
        /// <summary>
        /// Client script text, with the CDATA markers from the saved document turned back into real
        /// CDATA delimiters.
        /// </summary>
        string mJScript;
        /// <summary>
        /// Holds ServerScriptElement items; the loops below cast every item to that type.
        /// </summary>
        KeyValueCollection mServerScriptList;
        /// <summary>
        /// Holds DataSourceElement items keyed by their Id.
        /// </summary>
        KeyValueCollection mDataSourceList;
        /// <summary>
        /// Filled either from the SystemVariables section or by CheckSessionVariables, whichever
        /// runs last.
        /// </summary>
        List<string> mSessionVariables;


        /// <summary>
        /// UserCode, DeptCode and RepositoryDbType come from attributes of the Options section.
        /// </summary>
        string mUserCode = null;
        string mDeptCode = null;
        enDBType mRepositoryDbType;
        /// <summary>
        /// Connection code to name pairs read from the Connection children of Options;
        /// DeSerialization appends to it without clearing it first.
        /// </summary>
        KeyValueCollection mConnections;

        string mServiceURL;
        #endregion

        #region 이벤트

        /// <summary>
        /// Raised after a script, data source or log view is created, carrying its node type and
        /// item.
        /// </summary>
        public event EventHandler<OnNodeTagEventArgs> OnCreateElement;
        /// <summary>
        /// Raised before a script or data source is removed, so handlers can still find it in its
        /// collection; also raised for log views.
        /// </summary>
        public event EventHandler<OnNodeTagEventArgs> OnDeleteElement;
        #endregion

        #region 프로퍼티

        public static int CANVAS_VERSION
        {
            get { return mCANVAS_VERSION; }
            set { mCANVAS_VERSION = value; }
        }

        [XmlIgnore]
        public List<ControlElement> ControlList
        {
            get { return mControlList; }
            set { mControlList = value; }
        }

        [XmlIgnore]
        public List<string> Variables 
        {
            get { return mVariables; }
            set { mVariables = value; }
        }

        [XmlIgnore]
        public string JScript
        {
            get { return mJScript; }
            set { mJScript = value; }
        }

        [XmlIgnore]
        public KeyValueCollection ServerScripts
        {
            get { return mServerScriptList; }
            set { mServerScriptList = value; }
        }

        [XmlIgnore]
        public KeyValueCollection DataSources
        {
            get { return mDataSourceList; }
            set { mDataSourceList = value; }
        }

        [XmlIgnore]
        public List<string> SessionVariables
        {
            get { return mSessionVariables; }
            set { mSessionVariables = value; }
        }

        [XmlIgnore]
        public string UserCode { get => mUserCode; set => mUserCode = value; }
        [XmlIgnore]
        public string DeptCode { get => mDeptCode; set => mDeptCode = value; }
        [XmlIgnore]
        public enDBType RepositoryDbType { get => mRepositoryDbType; set => mRepositoryDbType = value; }
        [XmlIgnore]
        public KeyValueCollection Connections { get => mConnections; set => mConnections = value; }
        [XmlIgnore]
        public string ServiceURL { get => mServiceURL; set => mServiceURL = value; }
        #endregion


        #region 생성자/소멸자
        /// <summary>
        /// Every collection starts empty rather than null, so the count checks and loops below can
        /// run before any document is loaded.
        /// </summary>
        public DocumentModel()
        {
            Connections = new KeyValueCollection();
            ControlList = new List<ControlElement>();
            ServerScripts = new KeyValueCollection();
            DataSources = new KeyValueCollection();
            Variables = new List<string>();
            SessionVariables = new List<string>();
        }

        ~DocumentModel()
        {
            Connections = null;
            ControlList = null;
            ServerScripts = null;
            DataSources = null;
            Variables = null;
            SessionVariables = null;
        }
        #endregion



        #region Utility Function


        /// <summary>
        /// Returns one CODE/NAME row per connection, in collection order, for binding to a list. A
        /// null Connections yields an empty table that still has both columns.
        /// </summary>
        public DataTable getConnectionTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("CODE", typeof(string));
            dt.Columns.Add("NAME", typeof(string));
            if (Connections != null)
            {
                foreach (KeyValueItem item in Connections)
                {
                    dt.Rows.Add(item.Key, item.Value);
                }
            }
            return dt;
        }

        /// <summary>
        /// Virtual so a subclass can supply the script text that Serialization writes into
        /// ClientScript.
        /// </summary>
        public virtual string  getClientScript()
        {
            return JScript;
        }

        /// <summary>
        /// 세션 변수 정보를 가져온다
        /// </summary>
        public void CheckSessionVariables()
        {
            // The global property holds encrypted text; after decryption, records are separated by
            // "<@r@>" and fields within a record by "<@c@>".
            string vars = ReportEditorHost.getGlobalProperties("SessionVariables");
            if (!string.IsNullOrEmpty(vars))
            {

                string str = QueryFactory.getDecrypt(vars.Trim());
                // For example, a decrypted "USER_ID<@c@>a<@r@>DEPT_ID<@c@>b" splits into two
                // records and yields the names USER_ID and DEPT_ID, taking the first field of each
                // record.
                string[] strVars = str.Split(new string[] { "<@r@>" }, StringSplitOptions.RemoveEmptyEntries);

                // The list is replaced only when at least one record is present; otherwise the
                // names loaded from the document stay.
                if (strVars.Length > 0)
                {
                    SessionVariables = new List<string>();
                    foreach (string var in strVars)
                    {
                        string[] att = var.Split(new string[] { "<@c@>" }, StringSplitOptions.RemoveEmptyEntries);
                        SessionVariables.Add(att[0]);
                    }
                }
            }         
        }

        /// <summary>
        /// 변수 리스트를 갱신한다.
        /// 변수 리스트는 Script에서 초기화한 변수 리스트를 가져오기 때문에
        /// 변경 후 갱신히 필요하다.
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool UpdateServerScriptList(KeyValueCollection list)
        {
            // Only the counts are compared. A list of the same size replaces the reference
            // outright, so the caller's collection becomes the model's own. A different size keeps
            // the current list and returns false.
            if (ServerScripts.Count == list.Count)
            {
                this.ServerScripts = list;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 데이타 소스에서 파라메터 변경 후 갱신이 필요함
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool UpdateDataSourceList(KeyValueCollection list)
        {

            // Same rule as UpdateServerScriptList: equal counts replace the reference, and
            // otherwise nothing changes.
            if (DataSources.Count == list.Count)
            {
                this.DataSources = list;
                return true;
            }
            else
                return false;
        }

        public virtual KeyValueCollection getServerScripts()
        {
            return ServerScripts;
        }

        /// <summary>
        /// ServerScript Element를 생성한다(Tree Add는 Formbase, Script Load는 Canvas Control에서 처리한다)
        /// </summary>
        /// <returns></returns>
        public string CreateServerScript(string text)
        {
            try
            {

                // Names are tried as Service1, Service2 and so on; with Service1 and Service2
                // present, the loop settles on Service3.
                int suffix = 1;
                // The key comes from the collection and does not depend on the display name chosen
                // below.
                string key = ServerScripts.GetUniqueKey("BIZ");
                string name = string.Format("Service{0}", suffix);
                bool found;

                while (true)
                {
                    found = false;
                    // Each pass rescans the whole collection against the element Values and stops
                    // at the first match.
                    foreach (ServerScriptElement item in ServerScripts)
                    {
                        if (item.Value.Equals(name))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        break;
                    }
                    suffix++;
                    name = string.Format("Service{0}", suffix);
                }

                // The element is added before the event is raised, so handlers find it in
                // ServerScripts.
                ServerScriptElement ele = new ServerScriptElement(key, name, text);
                ServerScripts.Add(ele);
                if (OnCreateElement != null) OnCreateElement(this, new OnNodeTagEventArgs(enNodeType.ServerScript,ele));

                return name;
            }
            catch (Exception ex)
            {
                // Any failure, including an item that is not a ServerScriptElement, is logged and
                // reported as an empty name.
                LogManager.WriteLog("DocumentModel.CreateBizScript()", ex);
                return "";
            }
        }

        /// <summary>
        /// Removal by key happens even when the key is absent or holds another type; the delete
        /// event fires only for a ServerScriptElement.
        /// </summary>
        public void DeleteServerScript(string key)
        {
            ServerScriptElement scriptEle = null;
            if (ServerScripts.ContainsKey(key))
            {
                scriptEle = ServerScripts[key] as ServerScriptElement;
            }

            if (scriptEle != null)
            {
                if (OnDeleteElement != null) OnDeleteElement(this, new OnNodeTagEventArgs(enNodeType.ServerScript,scriptEle));
            }

            ServerScripts.RemoveKey(key);

        }

        public string UpdateServerScriptName(string key, string newName)
        {
            // An unknown key returns an empty string and renames nothing.
            if (!ServerScripts.ContainsKey(key)) return "";
            string name = newName;
            ServerScriptElement ele;

            bool found = false;
            foreach (KeyValueItem item in ServerScripts)
            {
                ele = item as ServerScriptElement;
                if (ele.Value.Equals(name))
                {
                    found = true;
                    break;
                }
            }
            // A taken name gets a counter starting at zero: if "Main" and "Main(0)" both exist,
            // the result is "Main(1)".
            if (found)
            {
                int suffix = 0;
                name = string.Format(newName + "({0})", suffix);

                while (true)
                {
                    found = false;
                    foreach (KeyValueItem item in ServerScripts)
                    {
                        ele = item as ServerScriptElement;
                        if (ele.Value.Equals(name))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        break;
                    }
                    suffix++;
                    name = string.Format(newName + "({0})", suffix);
                }
            }

            (ServerScripts[key] as ServerScriptElement).Caption = name;
            // The caption is changed on the element in place. Callers should use the returned
            // name, which differs from newName when a suffix was added.
            return name;
        }

        public bool UpdateServerScriptContent(string key, string value)
        {
            // An unknown key returns false and changes nothing; otherwise the new text replaces
            // the old text unchanged.
            if (!ServerScripts.ContainsKey(key)) return false;

            (ServerScripts[key] as ServerScriptElement).ScriptText = value;
            return true;
        }

        public virtual KeyValueCollection getDataSources()
        {
            return DataSources;
        }
        /// <summary>
        /// DataSource Element를 생성한다(Tree Add는 Formbase에서 처리한다)
        /// </summary>
        /// <returns></returns>
        public string CreateDataSource()
        {
            try
            {
                int suffix = 1;
                // Data sources are keyed from "DS" and named Data1, Data2 and so on, with names
                // chosen the same way as for server scripts.
                string key = DataSources.GetUniqueKey("DS");
                string name = string.Format("Data{0}", suffix);
                // The connection defaults to the last one used in the query view. When that is
                // null, the first non-empty ConnectionCode met while scanning existing data
                // sources is taken instead.
                string connectionCode = QueryView.LastAccessConnectionCode;
                bool found;

                while (true)
                {
                    found = false;
                    foreach (DataSourceElement item in DataSources)
                    {
                        if (connectionCode == null && !string.IsNullOrEmpty(item.ConnectionCode))
                        {
                            connectionCode = item.ConnectionCode;
                        }

                        if (item.Value.Equals(name))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        break;
                    }
                    suffix++;
                    name = string.Format("Data{0}", suffix);
                }

                DataSourceElement ele = new DataSourceElement(key, name);
                // If no connection is found at all, the new element keeps whatever ConnectionCode
                // its constructor gives it.
                if (connectionCode != null) ele.ConnectionCode = connectionCode;
                DataSources.Add(ele);
                // Data sources are announced with the SQL node type.
                if (OnCreateElement != null) OnCreateElement(this, new OnNodeTagEventArgs(enNodeType.SQL,ele));

                return name;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DocumentModel.CreateBizScript()", ex);
                return "";
            }
        }

        /// <summary>
        /// Copies a data source under a new key, with a name built from the original caption plus a
        /// number.
        /// </summary>
        public string CopyDataSource(string origianalKey)
        {
            try
            {
                DataSourceElement originalEle = null;

                // An unknown key leaves originalEle null, so reading its Caption below throws; the
                // catch logs the error and returns an empty string.
                if(DataSources.ContainsKey(origianalKey))
                {
                    originalEle = DataSources[origianalKey] as DataSourceElement;
                }


                int suffix = 1;
                string key = DataSources.GetUniqueKey("DS");
                // The number is appended without a separator: copying "Orders" gives "Orders1", or
                // "Orders2" if "Orders1" is taken.
                string name = originalEle.Caption + suffix.ToString();
                bool found;

                while (true)
                {
                    found = false;
                    foreach (DataSourceElement item in DataSources)
                    {
                        if (item.Value.Equals(name))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        break;
                    }
                    suffix++;
                    name = originalEle.Caption + suffix.ToString();
                }

                DataSourceElement ele = new DataSourceElement(key, name);
                // Only the SQL, its encryption flag and the connection are copied here;
                // parameters, columns and the cache and meta settings are not set.
                ele.SQL = originalEle.SQL;
                ele.Encrypted = originalEle.Encrypted;
                ele.ConnectionCode = originalEle.ConnectionCode;

                DataSources.Add(ele);
                if (OnCreateElement != null) OnCreateElement(this, new OnNodeTagEventArgs(enNodeType.SQL, ele));

                return name;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DocumentModel.CreateBizScript()", ex);
                return "";
            }
        }

        /// <summary>
        /// Same order as DeleteServerScript: the event fires, if it fires at all, before the key is
        /// removed.
        /// </summary>
        public void DeleteDataSource(string key)
        {
            DataSourceElement dsEle = null;
            if (DataSources.ContainsKey(key))
            {
                dsEle = DataSources[key] as DataSourceElement;
            }

            if (dsEle != null)
            {
                if (OnDeleteElement != null) OnDeleteElement(this, new OnNodeTagEventArgs(enNodeType.SQL,dsEle));
            }

            DataSources.RemoveKey(key);

        }

        public string UpdateDataSourceName(string key, string newName)
        {
            // Renaming follows the same suffix rule as UpdateServerScriptName, so a taken "Data1"
            // becomes "Data1(0)".
            if (!DataSources.ContainsKey(key)) return "";

            string name = newName;

            DataSourceElement ele;

            bool found = false;
            foreach (KeyValueItem item in DataSources)
            {
                ele = item as DataSourceElement;
                if (ele.Value.Equals(name))
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                int suffix = 0;
                name = string.Format(newName + "({0})", suffix);

                while (true)
                {
                    found = false;
                    foreach (KeyValueItem item in DataSources)
                    {
                        ele = item as DataSourceElement;
                        if (ele.Value.Equals(name))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        break;
                    }
                    suffix++;
                    name = string.Format(newName + "({0})", suffix);
                }
            }

            (DataSources[key] as DataSourceElement).Caption = name;

            return name;
        }

        /// <summary>
        /// Stores nothing in the model; it only tells handlers to add a log view node built from
        /// the given name, caption and text.
        /// </summary>
        public void LogViewCreate(string name, string caption, string text)
        {
            if (OnCreateElement != null) OnCreateElement(this, new OnNodeTagEventArgs(enNodeType.LogFile,new KeyValueItem(name, caption, text)));
        }


        /// <summary>
        /// Only the key is passed, wrapped in a new item, so handlers must match log views by key.
        /// </summary>
        public void RemoveLogView(string key)
        {
            if (OnDeleteElement != null) OnDeleteElement(this, new OnNodeTagEventArgs(enNodeType.LogFile, new KeyValueItem(key)));
        }

        #endregion



        #region Deserialization

        public void DeSerialization(string xml)
        {
            string value;

            try
            {
                value = "";
                // Controls, server scripts and variables are cleared up front. Data sources and
                // session variables are replaced only when their sections appear, and Connections
                // keeps its earlier entries.
                ControlList = new List<ControlElement>();
                ServerScripts = new KeyValueCollection();
                Variables = new List<string>();

                // Only element start tags with the known section names are handled. Each section
                // is read through ReadSubtree, so the outer loop does not process its children
                // again.
                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("Elements"))
                            {
                                XmlReader subReader = reader.ReadSubtree();
                                while (subReader.Read())
                                {
                                    if (subReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (subReader.Name.Equals("Element"))
                                        {
                                            string type = subReader.GetAttribute("Type");
                                            string name = subReader.GetAttribute("Name");
                                            ControlElement ele = new ControlElement(name, type);
                                            ele.ICon = subReader.GetAttribute("ICon");
                                            ele.Parent = subReader.GetAttribute("Parent");
                                            ele.CustomClassName = subReader.GetAttribute("ClassName");
                                            // A ClassName attribute overrides the element's class
                                            // name. The exception is a Type of
                                            // CustomControlElement, which keeps the value only as
                                            // CustomClassName.
                                            if (!string.IsNullOrEmpty(ele.CustomClassName) && type != "CustomControlElement")
                                            {
                                                ele.ClassName = ele.CustomClassName;
                                            }
                                            ControlList.Add(ele);
                                        }
                                    }
                                }
                            }
                            else if (reader.Name.Equals("SystemVariables"))
                            {
                                // A SystemVariables section in the document replaces any session
                                // variables gathered earlier.
                                SessionVariables = new List<string>();
                                XmlReader subReader = reader.ReadSubtree();
                                while (subReader.Read())
                                {
                                    if (subReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (subReader.Name.Equals("Variable"))
                                        {
                                            string type = subReader.GetAttribute("Name");
                                            SessionVariables.Add(type);
                                        }
                                    }
                                }
                            }
                            else if (reader.Name.Equals("Variables"))
                            {
                                XmlReader subReader = reader.ReadSubtree();
                                while (subReader.Read())
                                {
                                    if (subReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (subReader.Name.Equals("Variable"))
                                        {
                                            string type = subReader.GetAttribute("Name");
                                            Variables.Add(type);
                                        }
                                    }
                                }
                            }
                            else if (reader.Name.Equals("ClientScript"))
                            {
                                XmlReader subReader = reader.ReadSubtree();
                                while (subReader.Read())
                                {
                                    if (subReader.NodeType == XmlNodeType.CDATA)
                                    {
                                        if (reader.Value != null) JScript = reader.Value.Replace("@@START_CDATA@@", "<![CDATA[").Replace("@@END_CDATA@@", "]]>");
                                    }

                                }
                            }
                            else if (reader.Name.Equals("ServerScript"))
                            {
                                XmlReader subReader = reader.ReadSubtree();
                                while (subReader.Read())
                                {
                                    if (subReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (subReader.Name.Equals("Script"))
                                        {
                                            string id = subReader.GetAttribute("Key");
                                            string name = subReader.GetAttribute("Name");

                                            ServerScriptElement ele = new ServerScriptElement(id, name);
                                            try
                                            {
                                                // Encrypted is true only for a case-insensitive
                                                // "true"; a missing attribute counts as false.
                                                value = subReader.GetAttribute("Encrypted");
                                                if (value == null) value = "";
                                                ele.Encrypted = value.ToLower().Equals("true");
                                            }
                                            catch
                                            {
                                                ele.Encrypted = false;
                                            }
                                            // The script body is the CDATA text inside the Script
                                            // element; if there are several CDATA nodes, the last
                                            // one wins.
                                            XmlReader scriptReader = subReader.ReadSubtree();
                                            while (scriptReader.Read())
                                            {
                                                if (scriptReader.NodeType == XmlNodeType.CDATA)
                                                {
                                                    // The markers that Serialization writes are turned
                                                    // back into CDATA delimiters, which cannot appear
                                                    // raw inside a CDATA section.
                                                    if (scriptReader.Value != null) ele.ScriptText = scriptReader.Value.Replace("@@START_CDATA@@", "<![CDATA[").Replace("@@END_CDATA@@", "]]>");
                                                }
                                            }

                                            // Decryption runs only after the body is read, because
                                            // the flag comes from the start tag and the text from
                                            // the element's content.
                                            if (ele.Encrypted)
                                            {
                                                ele.ScriptText = QueryFactory.getDecrypt(ele.ScriptText);
                                            }
                                            ServerScripts.Add(ele);
                                        }
                                    }
                                }
                            }
                            
                            else if (reader.Name.Equals("Options"))
                            {
                                // These attributes are read before ReadSubtree moves the reader
                                // into the Connection children.
                                UserCode = reader.GetAttribute("UserCode");
                                DeptCode = reader.GetAttribute("DeptCode");
                                try
                                {
                                    string type = reader.GetAttribute("RepositoryDbType");
                                    if (!string.IsNullOrEmpty(type))
                                    {
                                        // The stored value is the enum's integer. A non-numeric
                                        // value is logged, and the previous RepositoryDbType is
                                        // kept.
                                        RepositoryDbType = (enDBType)Convert.ToInt32(type);
                                    }
                                }
                                catch(Exception ex)
                                {
                                    LogManager.WriteLog("RepositoryDbType Read fail", ex);
                                }
                                
                                XmlReader connReader = reader.ReadSubtree();

                                while (connReader.Read())
                                {
                                    if (connReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (connReader.Name.Equals("Connection"))
                                        {
                                            string id = connReader.GetAttribute("Key");
                                            string name = connReader.GetAttribute("Name");
                                            // Each Connection's Key and Name become a code/name
                                            // pair, which getConnectionTable later exposes.
                                            Connections.Add(id, name);
                                        }
                                    }
                                }
                            }
                            else if (reader.Name.Equals("DataSources"))
                            {
                                DataSources = new KeyValueCollection();

                                XmlReader dataReader = reader.ReadSubtree();
                                while (dataReader.Read())
                                {
                                    if (dataReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (dataReader.Name.Equals("Data"))
                                        {
                                            string id = dataReader.GetAttribute("Id");
                                            string name = dataReader.GetAttribute("Name");
                                            XmlReader itemReader;
                                            DataSourceElement ds = new DataSourceElement(id, name);
                                            ds.ConnectionCode = dataReader.GetAttribute("ConnectionCode");

                                            // The flags UseCache, UseMeta, Encrypted and
                                            // UseServerDataSource are true only for a
                                            // case-insensitive "true"; an absent flag means false.
                                            value = dataReader.GetAttribute("UseCache");
                                            if (value == null) value = "";
                                            ds.UseCache = value.ToLower().Equals("true");

                                            value = dataReader.GetAttribute("UseMeta");
                                            if (value == null) value = "";
                                            ds.UseMeta = value.ToLower().Equals("true");

                                            try
                                            {
                                                value = dataReader.GetAttribute("MetaSQLExecuteType");
                                                // An absent MetaSQLExecuteType leaves the element's
                                                // default value, while an unparsable one sets 0.
                                                if (!string.IsNullOrEmpty(value)) ds.MetaSQLExecuteType = Convert.ToInt32(value);
                                            }
                                            catch
                                            {
                                                ds.MetaSQLExecuteType = 0;
                                            }

                                            try
                                            {
                                                value = dataReader.GetAttribute("Encrypted");
                                                if (value == null) value = "";
                                                ds.Encrypted = value.ToLower().Equals("true");
                                            }
                                            catch
                                            {
                                                ds.Encrypted = false;
                                            }

                                            value = dataReader.GetAttribute("UseServerDataSource");
                                            if (value == null) value = "";
                                            ds.UseServerDataSource = value.ToLower().Equals("true");

                                            // SQL and MetaViewInfo are read as element text, while
                                            // Params and Columns each go to their own reader with
                                            // a subtree.
                                            itemReader = dataReader.ReadSubtree();
                                            while (itemReader.Read())
                                            {
                                                if (itemReader.NodeType == XmlNodeType.Element)
                                                {
                                                    if (itemReader.Name.Equals("SQL"))
                                                    {
                                                        ds.SQL = itemReader.ReadElementContentAsString();
                                                    }
                                                    if(itemReader.Name.Equals("MetaViewInfo"))
                                                    {
                                                        ds.MetaViewInfo = itemReader.ReadElementContentAsString();
                                                    }
                                                    if (itemReader.Name.Equals("Params"))
                                                    {
                                                        readDataSourceParams(itemReader.ReadSubtree(), ds);
                                                    }
                                                    if (itemReader.Name.Equals("Columns"))
                                                    {
                                                        readDataSourceColumns(itemReader.ReadSubtree(), ds);
                                                    }
                                                }
                                            }

                                            // SQL is decrypted only after the whole Data element
                                            // is read; unlike scripts, no CDATA markers are
                                            // restored here.
                                            if (ds.Encrypted)
                                            {
                                                ds.SQL = QueryFactory.getDecrypt(ds.SQL);
                                            }
                                            DataSources.Add(ds);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception stops parsing and is logged; the collections keep whatever was
                // read before the failure.
                LogManager.WriteLog("APIDocument.ParseCanvasDocument", ex);
            }
        }

        /// <summary>
        /// Replaces the data source's parameters with one QueryParamItem per Param element.
        /// </summary>
        void readDataSourceParams(XmlReader reader, DataSourceElement ds)
        {
            ds.Params = new KeyValueCollection();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("Param"))
                    {
                        string name = reader.GetAttribute("Name");
                        string value = reader.GetAttribute("Value");
                        string paramType = reader.GetAttribute("ParamType");
                        QueryParamItem p = new QueryParamItem(name, value);
                        // ParamType is parsed by enum name, ignoring case. A missing or unknown
                        // name throws, which ends the whole DeSerialization in its catch.
                        p.ParamType = (enQueryParamType)Enum.Parse(typeof(enQueryParamType), paramType, true);
                        ds.Params.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the columns with Name/Type pairs in document order.
        /// </summary>
        private void readDataSourceColumns(XmlReader reader, DataSourceElement ds)
        {
            ds.Columns = new KeyValueCollection();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("Column"))
                    {
                        string name = reader.GetAttribute("Name");
                        string type = reader.GetAttribute("Type");
                        ds.Columns.Add(name, type);
                    }
                }
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Produces the XML string that DeSerialization reads back, limited to the ClientScript,
        /// ServerScript and DataSources sections.
        /// </summary>
        public string Serialization()
        {
            try
            {
                // XmlWriter.Create over a stream uses UTF-8 by default and leaves the stream open
                // on dispose, so the bytes can be read back after the writer closes.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (XmlWriter writer = XmlWriter.Create(ms))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("Document");
                        writer.WriteStartElement("ClientScript");
                        // Any "<![CDATA[" or "]]>" inside the script would end the CDATA section
                        // early, so they are swapped for markers that DeSerialization swaps back.
                        writer.WriteCData((getClientScript() ?? "").Replace("<![CDATA[", "@@START_CDATA@@").Replace("]]>", "@@END_CDATA@@"));
                        writer.WriteEndElement();

                        if (ServerScripts != null)
                        {
                            writer.WriteStartElement("ServerScript");
                            // Each Script element carries its key, caption and encryption flag,
                            // and its body follows as CDATA.
                            foreach (ServerScriptElement ele in ServerScripts)
                            {
                                writer.WriteStartElement("Script");
                                writer.WriteAttributeString("Key", ele.Key);
                                writer.WriteAttributeString("Name", ele.Caption);
                                // The host-wide setting forces encryption by setting the flag on
                                // the model's own element, so the flag stays on after saving.
                                if (ReportEditorHost.IsScriptEncrypted)
                                {
                                    ele.Encrypted = true;
                                }
                                writer.WriteAttributeString("Encrypted", ele.Encrypted.ToString());

                                if (ele.Encrypted)
                                {
                                    // Encrypted text is written without the marker substitution.
                                    writer.WriteCData(QueryFactory.getEncrypt(ele.ScriptText));
                                }
                                else
                                {
                                    writer.WriteCData(ele.ScriptText.Replace("<![CDATA[", "@@START_CDATA@@").Replace("]]>", "@@END_CDATA@@"));
                                }
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteStartElement("DataSources");
                        foreach (DataSourceElement ele in DataSources)
                        {
                            writer.WriteStartElement("Data");
                            writer.WriteAttributeString("Id", ele.Key);
                            writer.WriteAttributeString("Name", ele.Value);
                            // Attribute names match the reads in DeSerialization. Booleans are
                            // written as True or False, which the case-insensitive reader accepts.
                            writer.WriteAttributeString("ConnectionCode", ele.ConnectionCode);
                            writer.WriteAttributeString("UseCache", ele.UseCache.ToString());
                            writer.WriteAttributeString("UseMeta", ele.UseMeta.ToString());
                            writer.WriteAttributeString("MetaSQLExecuteType", ele.MetaSQLExecuteType.ToString());
                            writer.WriteAttributeString("UseServerDataSource", ele.UseServerDataSource.ToString());
                            
                            if (ReportEditorHost.IsScriptEncrypted)
                            {
                                ele.Encrypted = true;
                            }
                            writer.WriteAttributeString("Encrypted", ele.Encrypted.ToString());

                            writer.WriteStartElement("SQL");
                            if (ele.Encrypted)
                            {
                                writer.WriteCData(QueryFactory.getEncrypt(ele.SQL));
                            }
                            else
                            {
                                // Plain SQL goes into the CDATA unchanged, without the marker
                                // substitution used for scripts.
                                writer.WriteCData(ele.SQL);
                            }
                            writer.WriteEndElement();

                            writer.WriteStartElement("MetaViewInfo");
                            writer.WriteCData(ele.MetaViewInfo);
                            writer.WriteEndElement();

                            writer.WriteStartElement("Params");
                            foreach (QueryParamItem item in ele.Params)
                            {
                                writer.WriteStartElement("Param");
                                writer.WriteAttributeString("Name", item.Key);
                                writer.WriteAttributeString("Value", item.Value);
                                writer.WriteAttributeString("ParamType", item.ParamType.ToString());
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();

                            writer.WriteStartElement("Columns");
                            foreach(KeyValueItem item in ele.Columns)
                            {
                                writer.WriteStartElement("Column");
                                // When CANVAS_VERSION is 6, column names are upper-cased, so a
                                // column "OrderId" is saved as "ORDERID".
                                if(CANVAS_VERSION == 6)  writer.WriteAttributeString("Name", item.Key.ToUpper());
                                else writer.WriteAttributeString("Name", item.Key);
                                writer.WriteAttributeString("Type", item.Value);
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndDocument();

                        writer.Flush();
                        // Rewinds after flushing so the reader starts at the first byte.
                        ms.Position = 0;
                    }

                    using(StreamReader reader = new StreamReader(ms))
                    {
                        // StreamReader detects the UTF-8 preamble that the writer emitted, so the
                        // returned string starts at the XML declaration.
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure yields an empty string, with nothing logged.
                return "";
            }
        }
        #endregion

        #region 트리 Hierarchy Control 반환 관련

        
        /// <summary>
        /// Builds the tree in one pass over ControlList, in list order. parentTable indexes every
        /// node it creates by key, so later children can find their parent.
        /// </summary>
        public KeyValueCollection getHierarchyControlTree()
        {
            KeyValueCollection parentTable = new KeyValueCollection();
            KeyValueCollection retLst = new KeyValueCollection();

            if (ControlList == null || ControlList.Count == 0) return retLst;

            foreach (ControlElement item in ControlList)
            {
                if (!string.IsNullOrEmpty(item.Parent))
                {
                    // A parent that has already been seen receives the child; its children
                    // collection is created on first use.
                    if (parentTable.ContainsKey(item.Parent))
                    {
                        ControlTreeNode n1 = parentTable[item.Parent] as ControlTreeNode;
                        if (n1.Chilrens == null) n1.Chilrens = new KeyValueCollection();
                        ControlTreeNode n2 = new ControlTreeNode(item.Name, item);
                        n2.Parent = n1;
                        n1.Chilrens.Add(n2);
                        parentTable.Add(n2);
                    }
                    else
                    {
                        // A parent not yet seen gets a placeholder node keyed by the Parent name,
                        // with no ControlElement, and the placeholder is added as a root.
                        ControlTreeNode n1 = new ControlTreeNode(item.Parent);
                        n1.Chilrens = new KeyValueCollection();
                        retLst.Add(n1);
                        parentTable.Add(n1);
                        ControlTreeNode n2 = new ControlTreeNode(item.Name, item);
                        n2.Parent = n1;
                        n1.Chilrens.Add(n2);
                        parentTable.Add(n2);

                    }
                }
                else
                {
                    // A control with no Parent becomes a root. For example, A, B with parent A,
                    // and C with parent X give two roots: A with child B, and placeholder X with
                    // child C.
                    ControlTreeNode n1 = new ControlTreeNode(item.Name, item);
                    retLst.Add(n1);
                    parentTable.Add(n1);
                }
            }

            return retLst;
        }
        #endregion
}

    /// <summary>
    /// Tree node keyed by control name, with a back link to its parent, a children collection and
    /// the control it stands for, which is null for placeholder parents.
    /// </summary>
    public class ControlTreeNode : KeyValueItem
    {
        ControlTreeNode mParent;
        KeyValueCollection mChilren;
        ControlElement mMemberControBarItem;

        public ControlTreeNode(string key) : base(key)
        {

        }
        public ControlTreeNode(string key, ControlElement ele) : base(key)
        {
            ControlElement = ele;
        }
        public ControlTreeNode Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }
        public KeyValueCollection Chilrens
        {
            get { return mChilren; }
            set { mChilren = value; }
        }

        public ControlElement ControlElement
        {
            get { return mMemberControBarItem; }
            set { mMemberControBarItem = value; }
        }
        public bool HasChildrens
        {
            // False both when the children collection was never created and when it is empty.
            get { return Chilrens != null && Chilrens.Count > 0; }
        }
    }
}
