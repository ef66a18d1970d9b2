/*
 * Holds one designer document in memory: client script, server scripts, data sources (queries),
 * connections, variables and a flat control list, and converts it to and from an XML string. The
 * content is loaded either by DeSerialization from the XML that Serialization writes, or by
 * ReadMTSDDocument from a Document object parsed from the other format. Edits go through the
 * Create, Copy, Update and Delete methods, which keep display names unique, and most of them raise
 * OnCreateElement or OnDeleteElement so views can follow. The DesignerOption settings are read
 * while editing and saving: LastAccessConnectionCode picks a new query's connection, and
 * IsScriptEncrypted forces encryption when the document is written. getHierarchyControlTree turns
 * the control list into ControlTreeNode trees for display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

using iCanvasDesigner.Component.Tree;

using iCANVAS.Common;
using iCANVAS.Module.Data;
using iCANVAS.Module.ReportModel;
using iCANVAS.Dialog;

using IXRIRIA.ZENRELIO.Core;
using iCanvasDesigner.Models.DataLoader;

namespace iCanvasDesigner.Models.API
{
    /// <summary>
    /// The designer's document. ControlList and JScript are the ones of the report editor's (040) model it derives
    /// from, which the API catalogue (APIDocument) and its IntelliPrompt read.
    /// </summary>
    [ComVisible(false)]
    public class DocumentModel : MatrixReportEditor.DocumentModel
    {
        /// <summary>
        /// Starts every collection empty rather than null, because the Create, Copy, Update and
        /// Serialization paths use ServerScripts and DataSources without null checks.
        /// </summary>
        public DocumentModel()
        {
            Connections = new KeyValueCollection();
            ControlList = new List<ControlElement>();
            ServerScripts = new KeyValueCollection();
            DataSources = new KeyValueCollection();
            Variables = new List<string>();
        }

        ~DocumentModel()
        {
            Connections = null;
            ControlList = null;
            ServerScripts = null;
            DataSources = null;
            Variables = null;
        }


        #region Xml 직렬화 대상 필드

        /// <summary>
        /// Names of document variables. DeSerialization fills it from Variable elements and
        /// ReadMTSDDocument from the session value keys in DialogSetting. Serialization never
        /// writes it.
        /// </summary>
        [XmlIgnore]
        public List<string> Variables { get; set; }

        /// <summary>
        /// Document 의 모델 쿼리 리스트
        /// </summary>
        [XmlIgnore]
        public KeyValueCollection DataSources { get; set; }

        /// <summary>
        /// 유저코드
        /// </summary>
        [XmlIgnore]
        public String UserCode { get; set; }
        /// <summary>
        /// 부서코드
        /// </summary>
        [XmlIgnore]
        public String DeptCode { get; set; }

        /// <summary>
        /// Set from the integer RepositoryDbType attribute of Options in DeSerialization, or copied
        /// from DialogSetting in ReadMTSDDocument. An attribute that cannot be converted is logged
        /// and leaves the previous value.
        /// </summary>
        [XmlIgnore]
        public enDBType RepositoryDbType { get; set; }

        /// <summary>
        /// DB 커넥션 리스트
        /// </summary>
        [XmlIgnore]
        public KeyValueCollection Connections { get; set; }

        #endregion

        #region Xml 직렬화 제외

        [XmlIgnore]
        public String ServiceURL { get; set; }


        #endregion

        #region Connection 관리

        /// <summary>
        /// 커넥션 목록을 CODE/NAME 컬럼의 DataTable 로 반환한다.
        /// </summary>
        public DataTable getConnectionTable()
        {
            // The table always has the CODE and NAME columns, so a caller binding to it gets the
            // same schema even when there are no connections.
            DataTable dt = new DataTable();
            dt.Columns.Add("CODE", typeof(String));
            dt.Columns.Add("NAME", typeof(String));

            if (Connections != null)
            {
                // One row per connection in collection order, with Key going to CODE and Value to
                // NAME. For example, an entry with key DB01 and value Sales gives the row DB01,
                // Sales.
                foreach (KeyValueItem item in Connections)
                {
                    dt.Rows.Add(new String[] { item.Key, item.Value });
                }
            }

            return dt;
        }
        #endregion

        #region Client Script
        /// <summary>
        /// 디자이너 Client Action Script Function 을 반환한다.
        /// </summary>
        /// <returns></returns>
        public virtual String getClientScript()
        {
            // Serialization reads the client script through this virtual method, so an override
            // changes what is written to the ClientScript element.
            return JScript;
        }
        #endregion

        /// <summary>
        /// 1)서버 스크립트 리스트 갱신(BizScript Form)
        /// 2)쿼리 및 스키마 리스트 갱신(Query Form)
        /// </summary>
        /// <returns></returns>
        public Boolean UpdateServerScriptList(KeyValueCollection list)
        {
            // The new list replaces ServerScripts only when it has the same number of entries as
            // the current one. Entries are counted, not compared. On a different count nothing
            // changes and false is returned, so the caller can tell the update was refused.
            if (ServerScripts.Count == list.Count)
            {
                ServerScripts = list;
                return true;
            }

            return false;

        }
        public Boolean UpdateDataSourceList(KeyValueCollection list)
        {
            // Same rule as UpdateServerScriptList: DataSources is swapped for the given list only
            // when the counts match. Otherwise the old collection stays and false is returned.
            if (DataSources.Count == list.Count)
            {
                DataSources = list;
                return true;
            }

            return false;

        }

        #region 서버 스크립트(Server Script) 관리

        /// <summary>
        /// Document 의 서버 비즈니스 로직 리스트
        /// </summary>
        [XmlIgnore]
        public KeyValueCollection ServerScripts { get; set; }

        /// <summary>
        /// 비즈니스 로직을 생성한다.
        /// </summary>
        /// <returns></returns>
        public String CreateServerScript(String text)
        {
            try
            {
                // Display names are tried as Service1, Service2 and so on until no existing script
                // uses one. With Service1 and Service2 present, the loop runs three times and
                // settles on Service3. The key from GetUniqueKey and the display name are chosen
                // independently.
                int newindex = 1;
                String uniqueKey = ServerScripts.GetUniqueKey("BIZ");
                String displayText = string.Format("Service{0}", newindex);
                Boolean exist;
                while (true)
                {
                    exist = false;
                    foreach (ServerScriptElement item in this.ServerScripts)
                    {
                        // Value holds the display name. The match is exact and case sensitive, so
                        // an existing service1 does not block Service1.
                        if (item.Value.Equals(displayText))
                        {
                            exist = true;
                            break;
                        }
                    }

                    if (!exist) { break; }

                    newindex++;
                    displayText = string.Format("Service{0}", newindex);
                }

                // The element is added before the event fires, so subscribers already find it in
                // ServerScripts.
                var element = new ServerScriptElement(uniqueKey, displayText, text);
                ServerScripts.Add(element);

                //Fire! Event
                if (OnCreateElement != null) OnCreateElement(this, new DocumentElementEventArgs(enNodeType.ServerScript, element));

                // The caller receives the display name, not the key.
                return displayText;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into an empty string, which callers must
                // treat as no script created.
                LogManager.WriteLog("DocumentModel.CreateBizScript()", ex);
                return "";
            }
        }

        /// <summary>
        /// 비즈니스 로직을 제거한다.
        /// </summary>
        /// <param name="key"></param>
        public void DeleteServerScript(String key)
        {
            // The delete event is raised only when the key exists and maps to a
            // ServerScriptElement. It fires before removal, so handlers can still find the element
            // in the collection. RemoveKey runs in every case, including for absent keys.
            ServerScriptElement element = null;
            if (ServerScripts.ContainsKey(key))
            {
                element = ServerScripts[key] as ServerScriptElement;
            }
            if (element != null)
            {
                //Fire! Event
                if (OnDeleteElement != null) OnDeleteElement(this, new DocumentElementEventArgs(enNodeType.ServerScript, element));
            }

            ServerScripts.RemoveKey(key);
        }

        /// <summary>
        /// 서버 스크립트의 이름을 변경한다.
        /// </summary>
        /// <param name="key">서버 스크립트의 코드</param>
        /// <param name="newName">새로운 서버 스크립트의 이름</param>
        /// <returns>변경된 이름</returns>
        public String UpdateServerScriptName(String key, String newName)
        {
            // An unknown key returns an empty string and leaves every name unchanged.
            if (!ServerScripts.ContainsKey(key)) return "";

            String changedValue = newName;
            Boolean exist = false;
            // The search covers all scripts, including the one being renamed. Renaming a script to
            // the name it already has therefore still counts as a clash and gives Name(0).
            foreach (ServerScriptElement item in this.ServerScripts)
            {
                if (item.Value.Equals(changedValue))
                {
                    exist = true;
                    break;
                }
            }

            if (exist)
            {
                // Suffixes start at (0) and count up until one is free. Renaming to Calc when Calc
                // and Calc(0) exist ends with Calc(1).
                int tail = 0;
                changedValue = string.Format(newName + "({0})", tail);
                while (true)
                {
                    exist = false;
                    foreach (ServerScriptElement item in this.ServerScripts)
                    {
                        if (item.Value.Equals(changedValue))
                        {
                            exist = true;
                            break;
                        }
                    }

                    if (!exist) { break; }
                    tail++;
                    changedValue = string.Format(newName + "({0})", tail);

                }
            }

            // Only the display name changes and the key stays. The returned string is the name
            // actually stored, which may differ from newName.
            ServerScripts[key].Value = changedValue;

            return changedValue;
        }

        public bool UpdateServerScriptContent(String key, String value)
        {
            // Returns false for an unknown key; otherwise the script text is replaced and true is
            // returned. The Encrypted flag is not touched here, so encryption is decided again
            // when Serialization writes the script.
            if (!ServerScripts.ContainsKey(key)) return false;

            ((ServerScriptElement)ServerScripts[key]).ScriptText = value;

            return true;
        }
        #endregion

        #region DataSources 관리

        /// <summary>
        /// DataLoder 를 통해 쿼리스키마리스트 받아옴
        /// Metadata 쿼리스키마리스트
        /// </summary>
        public virtual KeyValueCollection getDataSources()
        {
            // Returns the live collection held by the model, so changes made through it are
            // changes to the document. The method is virtual, so a subclass can supply the list
            // another way.
            return DataSources;
        }

        /// <summary>
        /// 쿼리를 생성한다.
        /// </summary>
        /// <returns></returns>
        public String CreateDataSource()
        {
            try
            {
                // create unique key
                int newindex = 1;
                // Keys come from GetUniqueKey with the DS prefix, while display names are tried as
                // Data1, Data2 and so on in the loop below.
                String uniqueKey = DataSources.GetUniqueKey("DS");
                String displayText = string.Format("Data{0}", newindex);

                Boolean exist;
                // The new query's connection is DesignerOption.LastAccessConnectionCode when that
                // is set. Otherwise the scan below takes the first data source in collection order
                // that has a non-empty ConnectionCode. If neither exists, the element keeps
                // whatever ConnectionCode its constructor gives.
                String lastAccessConnectionCode = DesignerOption.LastAccessConnectionCode;
                while (true)
                {
                    exist = false;
                    foreach (DataSourceElement item in DataSources)
                    {
                        // Each pass restarts from the first item and the final pass walks the
                        // whole list. The captured code is therefore always that of the first item
                        // with a connection, even when earlier passes broke off at a name clash.
                        if (lastAccessConnectionCode == null && !string.IsNullOrEmpty(item.ConnectionCode))
                        {
                            lastAccessConnectionCode = item.ConnectionCode;
                        }

                        if (item.Value.Equals(displayText))
                        {
                            exist = true;
                            break;
                        }
                    }

                    if (!exist) { break; }

                    newindex++;
                    displayText = string.Format("Data{0}", newindex);

                }

                DataSourceElement element = new DataSourceElement(uniqueKey, displayText);
                // Example: with Data1 and Data2 present and no designer option set, the new query
                // becomes Data3 and inherits the connection of the first existing query that has
                // one.
                if (lastAccessConnectionCode != null) element.ConnectionCode = lastAccessConnectionCode;

                DataSources.Add(element);

                //Fire! Event
                if (OnCreateElement != null) OnCreateElement(this, new DocumentElementEventArgs(enNodeType.SQL, element));

                // Returns the display name, such as Data3. An exception is logged and yields an
                // empty string instead.
                return displayText;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DocumentModel.CreateDataSource()", ex);
                return "";
            }
        }

        /// <summary>
        /// 쿼리를 복사하여 생성한다.
        /// </summary>
        /// <returns></returns>
        public String CopyDataSource(String dsName)
        {
            try
            {
                // The loop has no break, so when several data sources share the name dsName, the
                // last one in collection order is copied. A name that matches none returns null,
                // which differs from the empty string returned on an exception.
                DataSourceElement copyTarget = null;
                foreach (DataSourceElement item in DataSources)
                {
                    if (item.Value == dsName)
                    {
                        copyTarget = item;
                    }
                }
                if (copyTarget == null) return null;

                int newindex = 1;
                String uniqueKey = DataSources.GetUniqueKey("DS");
                // Copies are named by appending a number to the source name, starting at 1.
                // Copying Sales while Sales1 exists gives Sales2. The suffix is always present, so
                // the source's own name never clashes.
                String displayText = copyTarget.Value + newindex.ToString();

                Boolean exist;
                while (true)
                {
                    exist = false;
                    foreach (DataSourceElement item in DataSources)
                    {
                        if (item.Value.Equals(displayText))
                        {
                            exist = true;
                            break;
                        }
                    }
                    if (!exist) { break; }

                    newindex++;
                    displayText = copyTarget.Value + newindex.ToString();
                }

                DataSourceElement element = new DataSourceElement(uniqueKey, displayText);
                // SQL, the Encrypted flag and the connection are carried over. UseCache, UseMeta,
                // MetaSQLExecuteType, UseServerDataSource and MetaViewInfo are not set here and
                // keep the constructor's values.
                element.SQL = copyTarget.SQL;
                element.Encrypted = copyTarget.Encrypted;
                element.ConnectionCode = copyTarget.ConnectionCode;
                
                // columns
                element.Columns = new KeyValueCollection();
                // Columns and Params get new collection objects for the copy before the source
                // entries are added. Adding or removing entries later on one element therefore
                // does not change the other's list.
                foreach (KeyValueItem item in copyTarget.Columns)
                {
                    element.Columns.Add(item);
                }
                // params
                element.Params = new KeyValueCollection();
                // Every source parameter must be a QueryParamItem for this cast to succeed. Any
                // other item type throws, and the method then ends in the catch with an empty
                // string.
                foreach (QueryParamItem item in copyTarget.Params)
                {
                    element.Params.Add(item);
                }

                DataSources.Add(element);

                //Fire! Event
                if (OnCreateElement != null) OnCreateElement(this, new DocumentElementEventArgs(enNodeType.SQL, element));

                // As in CreateDataSource, the element is added before OnCreateElement fires, and
                // the new display name is returned.
                return displayText;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("DocumentModel.CreateBizScript()", ex);
                return "";
            }
        }

        /// <summary>
        /// 쿼리를 제거한다.
        /// </summary>
        /// <param name="key"></param>
        public void DeleteDataSource(String key)
        {
            // Mirrors DeleteServerScript: the event is raised only for an existing
            // DataSourceElement and before removal, while RemoveKey is called for any key.
            DataSourceElement element = null;
            if (DataSources.ContainsKey(key))
            {
                element = DataSources[key] as DataSourceElement;
            }
            if (element != null)
            {
                //Fire! Event
                if (OnDeleteElement != null) OnDeleteElement(this, new DocumentElementEventArgs(enNodeType.SQL, element));
            }

            DataSources.RemoveKey(key);
        }


        /// <summary>
        /// 쿼리/스키마의 이름을 변경한다.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="newName"></param>
        public String UpdateDataSourceName(String key, String newName)
        {
            // An unknown key returns an empty string. The clash check includes the data source
            // being renamed, so keeping the same name yields Name(0). Otherwise suffixes (0), (1)
            // and so on are tried until one is free; Orders, with Orders and Orders(0) present,
            // becomes Orders(1).
            if (!DataSources.ContainsKey(key)) return "";

            String changedValue = newName;
            // modify dsname
            Boolean exist = false;
            foreach (DataSourceElement item in this.DataSources)
            {
                if (item.Value.Equals(changedValue))
                {
                    exist = true;
                    break;
                }
            }

            if (exist)
            {
                int tail = 0;
                changedValue = string.Format(newName + "({0})", tail);
                while (true)
                {
                    exist = false;
                    foreach (DataSourceElement item in this.DataSources)
                    {
                        if (item.Value.Equals(changedValue))
                        {
                            exist = true;
                            break;
                        }
                    }

                    if (!exist) { break; }
                    tail++;
                    changedValue = string.Format(newName + "({0})", tail);

                }
            }

            // Only Value changes. The key, which Serialization writes as Id for names without a
            // leading @, stays the same.
            DataSources[key].Value = changedValue;

            return changedValue;
        }
        #endregion



        /// <summary>
        /// Document 에서 객체 생성/삭제시(새로운 쿼리 or BIZ스크립트 생성) -> TabDocument 클래스에서 Event 구독중
        /// => Document View 에 대한 name generate
        /// </summary>
        public event EventHandler<DocumentElementEventArgs> OnCreateElement;
        /// <summary>
        /// Raised by DeleteServerScript and DeleteDataSource while the element is still in its
        /// collection. OnCreateElement, declared above, is raised after the add in the create and
        /// copy methods.
        /// </summary>
        public event EventHandler<DocumentElementEventArgs> OnDeleteElement;

        #region Events
        /// <summary>
        /// Document 에서 객체 선택시 (Query/ServerScript) -> TabDocument 클래스에서 Event 구독중
        /// => Document 에 대한 ActiveCanvas Mdi 전환
        /// </summary>
        public event EventHandler<DocumentElementEventArgs> OnSelectionChanged;
        /// <summary>
        /// Only relays the selection to subscribers; the model keeps no selected element itself.
        /// With no subscriber the call does nothing.
        /// </summary>
        public void SelectElement(enNodeType type, KeyValueItem item)
        {
            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(this, new DocumentElementEventArgs(type, item));
            }

        }
        public event EventHandler<DocumentElementEventArgs> OnTabViewChanged;
        /// <summary>
        /// Like SelectElement, this only raises OnTabViewChanged with the given node type and item,
        /// and stores nothing.
        /// </summary>
        public void TabViewChange(enNodeType type, KeyValueItem item)
        {
            if (OnTabViewChanged != null)
            {
                OnTabViewChanged(this, new DocumentElementEventArgs(type, item));
            }
        }
        #endregion

        #region Serialization/DeSerialization

        
        /// <summary>
        /// Xml 데이터를 DocumentModel 객체로 이주
        /// </summary>
        /// <param name="xml"></param>
        public void DeSerialization(String xml)
        {
            // ControlList, ServerScripts and Variables are replaced with empty lists before
            // reading. DataSources is replaced only when a DataSources element appears, and
            // Connections is appended to, so connections from an earlier load stay. JScript keeps
            // its old value unless a ClientScript section is found.
            try
            {
                String strValue = "";
                ControlList = new List<ControlElement>();
                ServerScripts = new KeyValueCollection();
                Variables = new List<string>();

                ControlElement element;

                // The reader walks the whole document and dispatches on element names at any
                // depth. Each section is consumed through ReadSubtree, which leaves the outer
                // reader on the section's end tag, so the next Read moves past it.
                using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("Elements"))
                            {
                                XmlReader cReader = reader.ReadSubtree();
                                while (cReader.Read())
                                {
                                    if (cReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (cReader.Name.Equals("Element"))
                                        {
                                            // GetAttribute returns null for a missing attribute.
                                            // An Element without Type therefore makes
                                            // typeName.Equals throw, which ends the load through
                                            // the outer catch.
                                            String typeName = cReader.GetAttribute("Type");
                                            String eleName = cReader.GetAttribute("Name");
                                            /*
                                                    <Element Type="MTGridView" Name="MTGridView1" />
                                                    <Element Type="MTTreeView" Name="MTTreeView1" />
                                             */
                                            if (typeName.Equals("CustomControlElement"))
                                            {
                                                //커스텀 타입
                                                //<Element Type="CustomControlElement" Name="CustomControl1" ICon="1003" ClassName="md" />
                                                element = new ControlElement(eleName, typeName);
                                                // Only custom controls carry ICon and ClassName.
                                                // Other types keep just their name, type and Parent,
                                                // and getHierarchyControlTree later uses Parent to
                                                // nest them.
                                                element.ICon = cReader.GetAttribute("ICon");
                                                element.Parent = cReader.GetAttribute("Parent");

                                                element.CustomClassName = cReader.GetAttribute("ClassName");
                                                ControlList.Add(element);
                                            }
                                            else
                                            {

                                                element = new ControlElement(eleName, typeName);
                                                element.Parent = cReader.GetAttribute("Parent");
                                                ControlList.Add(element);
                                            }
                                        }
                                    }
                                }

                                // The element name has already matched this section, so continue
                                // skips the remaining name checks, none of which could apply.
                                continue;
                            }

                            if (reader.Name.Equals("Variables"))
                            {
                                XmlReader cReader = reader.ReadSubtree();
                                while (cReader.Read())
                                {
                                    if (cReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (cReader.Name.Equals("Variable"))
                                        {
                                            // A Variable with no Name attribute adds null to the
                                            // list.
                                            String varName = cReader.GetAttribute("Name");
                                            Variables.Add(varName);
                                        }
                                    }
                                }

                                continue;
                            }
                            #region 클라이언트 스크립트
                            if (reader.Name.Equals("ClientScript"))
                            {
                                XmlReader cReader = reader.ReadSubtree();
                                while (cReader.Read())
                                {
                                    // The script text is taken from the CDATA node. The
                                    // placeholders that Serialization writes are turned back into
                                    // the CDATA start and end markers, because a literal ]]>
                                    // cannot appear inside a CDATA section.
                                    if (cReader.NodeType == XmlNodeType.CDATA)
                                    {
                                        if (reader.Value != null)
                                        {
                                            JScript = reader.Value.Replace("@@START_CDATA@@", "<![CDATA[").Replace("@@END_CDATA@@", "]]>");
                                        }
                                    }
                                }

                                continue;
                            }
                            #endregion
                            #region 서버 스크립트
                            if (reader.Name.Equals("ServerScript"))
                            {
                                XmlReader cReader = reader.ReadSubtree();
                                while (cReader.Read())
                                {
                                    if (cReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (cReader.Name.Equals("Script"))
                                        {

                                            // Key and Name are read as written. For a Name
                                            // starting with @, Serialization writes a Key equal to
                                            // that name without the @.
                                            String key = cReader.GetAttribute("Key");
                                            String name = cReader.GetAttribute("Name");

                                            ServerScriptElement script = new ServerScriptElement(key, name);
                                            try
                                            {
                                                // Encrypted is lowercased and compared with true.
                                                // The True written by bool.ToString reads as true,
                                                // and a missing attribute reads as false.
                                                strValue = cReader.GetAttribute("Encrypted");
                                                if (strValue == null) strValue = "";
                                                script.Encrypted = strValue.ToLower().Equals("true");
                                            }
                                            catch
                                            {
                                                script.Encrypted = false;
                                            }

                                            // A nested subtree reads only this Script element, so
                                            // the CDATA of one script cannot spill into the next.
                                            // If a script holds several CDATA nodes, the last one
                                            // wins.
                                            XmlReader qReader = cReader.ReadSubtree();
                                            while (qReader.Read())
                                            {
                                                if (qReader.NodeType == XmlNodeType.CDATA)
                                                {
                                                    if (qReader.Value != null)
                                                    {
                                                        script.ScriptText = qReader.Value.Replace("@@START_CDATA@@", "<![CDATA[").Replace("@@END_CDATA@@", "]]>");
                                                    }
                                                }
                                            }

                                            // Decryption runs after the placeholder swap and only
                                            // for scripts flagged Encrypted. ScriptText in memory
                                            // holds getDecrypt's result, and Serialization passes
                                            // it through getEncrypt again when writing.
                                            if (script.Encrypted)
                                            {
                                                script.ScriptText = QueryFactory.getDecrypt(script.ScriptText);
                                            }

                                            ServerScripts.Add(script);
                                        }
                                    }
                                }

                                continue;
                            }
                            #endregion

                            #region 옵션
                            if (reader.Name.Equals("Options"))
                            {
                                // These attributes are read while the reader is still on the
                                // Options element itself, before ReadSubtree moves into its
                                // children.
                                UserCode = reader.GetAttribute("UserCode");
                                DeptCode = reader.GetAttribute("DeptCode");
                                try
                                {
                                    // The attribute holds the enum's integer value; for example, 2
                                    // casts to the enDBType member whose value is 2. A non-numeric
                                    // value throws, is logged, and RepositoryDbType keeps its
                                    // previous value.
                                    String strRepoType = reader.GetAttribute("RepositoryDbType");
                                    if(!string.IsNullOrEmpty(strRepoType)){
                                            RepositoryDbType = (enDBType)Convert.ToInt32(strRepoType);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogManager.WriteLog("RepositoryDbType Read fail",ex);
                                }
                                
                                XmlReader cReader = reader.ReadSubtree();
                                while (cReader.Read())
                                {
                                    if (cReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (cReader.Name.Equals("Connection"))
                                        {

                                            String key = cReader.GetAttribute("Key");
                                            String name = cReader.GetAttribute("Name");

                                            // Connections are added on top of whatever the
                                            // collection already holds, since DeSerialization
                                            // never clears it.
                                            Connections.Add(key, name);
                                        }
                                    }
                                }

                                continue;
                            }
                            #endregion
                            #region 쿼리
                            if (reader.Name.Equals("DataSources"))
                            {
                                // A DataSources section replaces the whole query list. Data
                                // sources from a previous load are therefore dropped only when the
                                // XML contains this section.
                                DataSources = new KeyValueCollection();

                                XmlReader cReader = reader.ReadSubtree();
                                while (cReader.Read())
                                {
                                    if (cReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (cReader.Name.Equals("Data"))
                                        {

                                            // Data sources take their key from the Id attribute,
                                            // while scripts use Key.
                                            String key = cReader.GetAttribute("Id");
                                            String name = cReader.GetAttribute("Name");

                                            DataSourceElement qry = new DataSourceElement(key, name);
                                            qry.ConnectionCode = cReader.GetAttribute("ConnectionCode");

                                            // Each boolean flag treats a missing attribute as
                                            // false and compares any other value
                                            // case-insensitively with true.
                                            strValue = cReader.GetAttribute("UseCache");
                                            if (strValue == null) strValue = "";
                                            qry.UseCache = strValue.ToLower().Equals("true");

                                            strValue = cReader.GetAttribute("UseMeta");
                                            if (strValue == null) strValue = "";
                                            qry.UseMeta = strValue.ToLower().Equals("true");

                                            try
                                            {
                                                // An absent or empty MetaSQLExecuteType leaves the
                                                // constructor's value. A non-numeric one makes
                                                // Convert.ToInt32 throw, and the catch sets 0.
                                                strValue = cReader.GetAttribute("MetaSQLExecuteType");
                                                if (!string.IsNullOrEmpty(strValue))
                                                    qry.MetaSQLExecuteType = Convert.ToInt32(strValue);
                                            }
                                            catch
                                            {
                                                qry.MetaSQLExecuteType = 0;
                                            }

                                            try
                                            {
                                                strValue = cReader.GetAttribute("Encrypted");
                                                if (strValue == null) strValue = "";
                                                qry.Encrypted = strValue.ToLower().Equals("true");
                                            }
                                            catch
                                            {
                                                qry.Encrypted = false;
                                            }


                                            strValue = cReader.GetAttribute("UseServerDataSource");
                                            if (strValue == null) strValue = "";
                                            qry.UseServerDataSource = strValue.ToLower().Equals("true");

                                            XmlReader qReader = cReader.ReadSubtree();
                                            while (qReader.Read())
                                            {
                                                if (qReader.NodeType == XmlNodeType.Element)
                                                {
                                                    // These checks are separate ifs, not else-ifs.
                                                    // ReadElementContentAsString leaves the reader on
                                                    // the node after the element's end tag, and in the
                                                    // unindented layout written by Serialization that
                                                    // node is the next sibling. SQL followed by
                                                    // MetaViewInfo is thus handled in the same pass
                                                    // instead of being skipped by the loop's Read.
                                                    if (qReader.Name.Equals("SQL"))
                                                    {
                                                        qry.SQL = qReader.ReadElementContentAsString();
                                                    }
                                                    if (qReader.Name.Equals("MetaViewInfo"))
                                                    {
                                                        qry.MetaViewInfo = qReader.ReadElementContentAsString();
                                                    }
                                                    if (qReader.Name.Equals("Params"))
                                                    {
                                                        // Params and Columns are read through their own
                                                        // subtree readers, which leave qReader on that
                                                        // section's end tag.
                                                        readDataSourceParams(qReader.ReadSubtree(), qry);
                                                    }

                                                    if (qReader.Name.Equals("Columns"))
                                                    {
                                                        readDataSourceColumns(qReader.ReadSubtree(), qry);
                                                    }
                                                }
                                            }

                                            // SQL text gets no placeholder swapping, unlike
                                            // scripts, so only decryption is applied, and only
                                            // when the data source is flagged Encrypted.
                                            if (qry.Encrypted)
                                            {
                                                qry.SQL = QueryFactory.getDecrypt(qry.SQL);
                                            }

                                            DataSources.Add(qry);
                                        }

                                    }
                                }
                            }
                            #endregion
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops parsing at that point and is only logged. The lists keep
                // whatever was read so far, and the caller gets no signal of the failure.
                LogManager.WriteLog("APIDocument.ParseCanvasDocument", ex);
            }

        }

        #region DatasourceElementReader (XmlSerialization read source)
        /// <summary>
        /// Params are rebuilt from scratch for the data source. ParamType is parsed
        /// case-insensitively, so string and String map to the same member. A missing or unknown
        /// value makes Enum.Parse throw, which propagates to DeSerialization and ends the whole
        /// load there.
        /// </summary>
        private void readDataSourceParams(XmlReader reader, DataSourceElement ds)
        {
            ds.Params = new KeyValueCollection();

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.Equals("Param"))
                    {
                        String key = reader.GetAttribute("Name");
                        String val = reader.GetAttribute("Value");
                        String pType = reader.GetAttribute("ParamType");

                        QueryParamItem item = new QueryParamItem(key, val);
                        item.ParamType = (enQueryParamType)Enum.Parse(typeof(enQueryParamType), pType, true);

                        ds.Params.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Columns are rebuilt as Name-to-Type pairs in document order, and a missing attribute is
        /// added as null.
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
                        String key = reader.GetAttribute("Name");
                        String val = reader.GetAttribute("Type");

                        ds.Columns.Add(key, val);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// DocumentModel 객체를 Xml 데이터로 변환
        /// </summary>
        public String Serialization()
        {
            try
            {
                // Create an in-memory writer.
                using (MemoryStream documentStream = new MemoryStream())
                {
                    // XmlWriter.Create over a stream leaves the stream open by default, so the
                    // MemoryStream can still be read after the writer is disposed.
                    using (XmlWriter writer = XmlWriter.Create(documentStream))
                    {
                        //Write Start of the XML document.
                        writer.WriteStartDocument();

                        //Write Start of the master XmlElement
                        writer.WriteStartElement("Document");

                        #region Client Script
                        // Text containing ]]> would end a CDATA section early, so CDATA markers
                        // inside the script are swapped for placeholders that DeSerialization
                        // turns back. An empty or null script writes no ClientScript element at
                        // all.
                        if (!string.IsNullOrEmpty(getClientScript()))
                        {
                            writer.WriteStartElement("ClientScript");
                            writer.WriteCData(getClientScript().Replace("<![CDATA[", "@@START_CDATA@@").Replace("]]>", "@@END_CDATA@@"));
                            writer.WriteEndElement();
                        }
                        #endregion

                        #region Server Script
                        if (ServerScripts != null)
                        {
                            writer.WriteStartElement("ServerScript");

                            foreach (ServerScriptElement item in this.ServerScripts)
                            {
                                writer.WriteStartElement("Script");

                                // A name beginning with @ also serves as the key without the @,
                                // whatever the element's own key is. For example, @Calc is written
                                // as Key Calc and Name @Calc.
                                if (item.Value.StartsWith("@"))
                                {
                                    writer.WriteAttributeString("Key", item.Value.Substring(1));
                                    writer.WriteAttributeString("Name", item.Value);
                                }
                                else
                                {
                                    writer.WriteAttributeString("Key", item.Key);
                                    writer.WriteAttributeString("Name", item.Value);
                                }
                                
                                // When the designer option is on, the flag is set on the in-memory
                                // element itself, so the script stays marked as encrypted after
                                // this call returns.
                                if (DesignerOption.IsScriptEncrypted)
                                {
                                    item.Encrypted = true;
                                }
                                writer.WriteAttributeString("Encrypted", item.Encrypted.ToString());

                                // Encrypted text is written as getEncrypt returns it, without
                                // placeholder swapping. Plain text gets the same swapping as the
                                // client script.
                                if (item.Encrypted)
                                {
                                    writer.WriteCData(QueryFactory.getEncrypt(item.ScriptText));
                                }
                                else
                                {
                                    writer.WriteCData(item.ScriptText.Replace("<![CDATA[", "@@START_CDATA@@").Replace("]]>", "@@END_CDATA@@"));
                                }
                                
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        #endregion

                        #region DataSource

                        // The DataSources section is written even when there are no data sources,
                        // so reading the output back always replaces the query list.
                        writer.WriteStartElement("DataSources");

                        foreach (DataSourceElement item in this.DataSources)
                        {
                            writer.WriteStartElement("Data");

                            // Same @ rule as for scripts, applied to the Id attribute.
                            if (item.Value.StartsWith("@"))
                            {
                                writer.WriteAttributeString("Id", item.Value.Substring(1));
                                writer.WriteAttributeString("Name", item.Value);
                            }
                            else
                            {
                                writer.WriteAttributeString("Id", item.Key);
                                writer.WriteAttributeString("Name", item.Value);
                            }

                            writer.WriteAttributeString("ConnectionCode", item.ConnectionCode);

                            // Booleans are written by bool.ToString as True or False, which the
                            // case-insensitive check in DeSerialization reads back.
                            writer.WriteAttributeString("UseCache", item.UseCache.ToString());
                            writer.WriteAttributeString("UseMeta", item.UseMeta.ToString());
                            writer.WriteAttributeString("MetaSQLExecuteType", item.MetaSQLExecuteType.ToString());
                            writer.WriteAttributeString("UseServerDataSource", item.UseServerDataSource.ToString());
                            // As for scripts, the option marks the data source itself as encrypted
                            // before the flag is written, and the mark outlasts this call.
                            if (DesignerOption.IsScriptEncrypted)
                            {
                                item.Encrypted = true;
                            }
                            writer.WriteAttributeString("Encrypted", item.Encrypted.ToString());

                            writer.WriteStartElement("SQL");
                            if (item.Encrypted)
                            {
                                writer.WriteCData(QueryFactory.getEncrypt(item.SQL));
                            }
                            else
                            {
                                // Unencrypted SQL goes into CDATA unchanged, with no placeholder
                                // swapping.
                                writer.WriteCData(item.SQL);
                            }
                            writer.WriteEndElement();

                            writer.WriteStartElement("MetaViewInfo");
                            writer.WriteCData(item.MetaViewInfo);
                            writer.WriteEndElement();

                            writer.WriteStartElement("Params");
                            foreach (QueryParamItem param in item.Params)
                            {
                                writer.WriteStartElement("Param");

                                writer.WriteAttributeString("Name", param.Key);
                                writer.WriteAttributeString("Value", param.Value);
                                // ParamType is written by enum name, which readDataSourceParams
                                // parses back with Enum.Parse.
                                writer.WriteAttributeString("ParamType", param.ParamType.ToString());

                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();


                            writer.WriteStartElement("Columns");
                            foreach (KeyValueItem col in item.Columns)
                            {
                                writer.WriteStartElement("Column");

                                writer.WriteAttributeString("Name", col.Key);
                                writer.WriteAttributeString("Type", col.Value);

                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();

                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                        #endregion

                        // end tag
                        writer.WriteEndElement();

                        //Write the End of the file
                        writer.WriteEndDocument();

                        writer.Flush();
                        // Rewinding lets the StreamReader below read from the start of what was
                        // written.
                        documentStream.Position = 0;
                    }


                    using (StreamReader reader = new StreamReader(documentStream))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }         
        }

        /// <summary>
        /// MTSD 포맷을 읽어 DocumentModel 객체 초기화
        /// </summary>
        /// <param name="xml"></param>
        public void ReadMTSDDocument(String xml)
        {
            // Reads the other format through a Document object and copies its parts into this
            // model. Every collection except Connections is rebuilt, and the variables and
            // repository type come from DialogSetting rather than from the document.
            Document mDoc = new Document();
            mDoc.setDocumentXML(xml);

            Variables = new List<string>();
            // Variables come from the session value keys. With no session values, the list stays
            // empty.
            if (DialogSetting.SessionValues != null)
            {
                foreach (String valName in DialogSetting.SessionValues.Keys)
                {
                    Variables.Add(valName);
                }
            }

            JScript = mDoc.JScript;

            RepositoryDbType = DialogSetting.RepositoryDbType;
            #region ServerScripts

            ServerScripts = new KeyValueCollection();
            ServerScriptElement script;
            // Scripts whose Encrypted flag is set are passed through getDecrypt, so the model
            // holds the same form of text as after DeSerialization.
            foreach (ServerScript sc in mDoc.ServerScripts.Values)
            {
                script = new ServerScriptElement(sc.Key, sc.Name);
                script.Encrypted = sc.Encrypted;
                script.ScriptText = sc.ScriptText;
                if (script.Encrypted)
                {
                    script.ScriptText = QueryFactory.getDecrypt(script.ScriptText);
                }
                ServerScripts.Add(script);
            }
            #endregion

            #region DataSources
            DataSources = new KeyValueCollection();
            DataSourceElement dsource;
            QueryParamItem qpItem;

            // Each DataSource becomes a DataSourceElement keyed by its Id, with the source's
            // execution type cast to its integer value.
            foreach (DataSource ds in mDoc.DataSources.Values)
            {
                dsource = new DataSourceElement(ds.Id, ds.Name);
                dsource.ConnectionCode = ds.ConnectionCode;
                dsource.UseCache = ds.UseCache;
                dsource.UseMeta = ds.UseMeta;
                dsource.MetaSQLExecuteType = (int)ds.MetaSQLExecuteType;
                dsource.Encrypted = ds.Encrypted;
                // Only the SERVER_SQL type sets UseServerDataSource; every other DSType maps to
                // false.
                dsource.UseServerDataSource = ds.DSType == enDSType.SERVER_SQL;
                dsource.SQL = ds.SQL;

                if (dsource.Encrypted)
                {
                    dsource.SQL = QueryFactory.getDecrypt(dsource.SQL);
                }


                // The template's layout is used when its Code matches this data source's Id.
                // Otherwise the first MetaList entry with the same Code is used, and with no match
                // MetaViewInfo keeps its constructor value.
                if (mDoc.MetaDataSources.TemplateMetaData != null
                    && mDoc.MetaDataSources.TemplateMetaData.Code == ds.Id)
                {
                    dsource.MetaViewInfo = mDoc.MetaDataSources.TemplateMetaData.LayoutXML;
                }
                else if (mDoc.MetaDataSources.MetaList != null)
                {
                    foreach (MetaDataSource mds in mDoc.MetaDataSources.MetaList)
                    {
                        if (mds.Code == ds.Id)
                        {
                            dsource.MetaViewInfo = mds.LayoutXML;
                            break;
                        }
                    }
                }


                // Params
                dsource.Params = new KeyValueCollection();
                if (ds.Params != null)
                {
                    foreach (Param p in ds.Params.Values)
                    {
                        // Parameter values are not carried over and start empty. StringType maps
                        // to String, and every other parameter type maps to Numeric.
                        qpItem = new QueryParamItem(p.Name, "");
                        if (p.ParamType == enParamType.StringType) qpItem.ParamType = enQueryParamType.String;
                        else qpItem.ParamType = enQueryParamType.Numeric;

                        dsource.Params.Add(qpItem);
                    }
                }

                // Columns
                dsource.Columns = new KeyValueCollection();
                if (ds.Columns != null)
                {
                    foreach (Column col in ds.Columns.Values)
                    {
                        dsource.Columns.Add(col.Name, col.Type);
                    }
                }

                DataSources.Add(dsource);
            }
            #endregion

            #region Controls
            ControlList = new List<ControlElement>();
            ControlElement element;
            // Every control of every form becomes a ControlElement whose Parent is the form name
            // and whose ICon is the control type. getHierarchyControlTree then groups the controls
            // under one node per form.
            foreach (iCANVAS.Module.Data.KeyValueItem form in mDoc.Forms)
            {
                iCANVAS.Module.ReportModel.Controls.Form fm = (iCANVAS.Module.ReportModel.Controls.Form)form;
                // Items are cast to the report model's Form and Control types. An item of another
                // type makes the cast throw, and since this method has no catch, the exception
                // reaches the caller.
                foreach (iCANVAS.Module.Data.KeyValueItem var in fm.Controls)
                {
                    iCANVAS.Module.ReportModel.Controls.Control c = (iCANVAS.Module.ReportModel.Controls.Control)var;
                    element = new ControlElement(c.Name, c.Type);
                    element.Parent = fm.Name;
                    element.ICon = c.Type;
                    ControlList.Add(element);
                }

            }
            #endregion
        }

        #endregion

        public event EventHandler<UpdatedEventArgs> OnModelUpdated;
        /// <summary>
        /// Raises OnModelUpdated with the given flag; with no subscriber nothing happens.
        /// </summary>
        public void NotifyOnModelUpdated(Boolean allUpdated)
        {
            if (OnModelUpdated != null)
            {
                OnModelUpdated(this, new UpdatedEventArgs(allUpdated));
            }
        }

        /// <summary>
        /// Control 목록을 계층적 트리 구조로 변환
        /// </summary>
        public KeyValueCollection getHierarchyControlTree()
        {
            // result indexes every node built so far by key, while rs holds only the root nodes
            // and is the value returned. With no controls, an empty collection is returned.
            KeyValueCollection result = new KeyValueCollection();
            KeyValueCollection rs = new KeyValueCollection();

            if (ControlList == null || ControlList.Count == 0) return rs;

            ControlTreeNode pNd;
            ControlTreeNode cNd;
            foreach (ControlElement control in ControlList)
            {
                // A control with a Parent is attached to an existing node of that key, which may
                // be a placeholder made earlier or an earlier control of that name. Otherwise a
                // placeholder root without a ControlElement is created for the parent.
                if (!String.IsNullOrEmpty(control.Parent))
                {
                    //이미 추가된 경우
                    if (result.ContainsKey(control.Parent))
                    {
                        pNd = result[control.Parent] as ControlTreeNode;
                        if (pNd.Chilrens == null) pNd.Chilrens = new KeyValueCollection();

                        cNd = new ControlTreeNode(control.Name, control);
                        cNd.Parent = pNd;
                        pNd.Chilrens.Add(cNd);
                        result.Add(cNd);
                    }
                    else
                    {
                        //부모 쪽 추가
                        pNd = new ControlTreeNode(control.Parent);
                        // Example: Grid1 and Tree1, both with Parent Form1, give one root Form1,
                        // created when Grid1 is seen, with the children Grid1 and Tree1. A control
                        // with no Parent becomes a root of its own.
                        pNd.Chilrens = new KeyValueCollection();

                        rs.Add(pNd);
                        result.Add(pNd);

                        //자식 쪽 추가
                        cNd = new ControlTreeNode(control.Name, control);
                        cNd.Parent = pNd;
                        pNd.Chilrens.Add(cNd);
                        result.Add(cNd);
                    }
                }
                else
                {
                    cNd = new ControlTreeNode(control.Name, control);

                    rs.Add(cNd);
                    result.Add(cNd);
                }
            }

            return rs;
        }

        /// <summary>
        /// Resets the content collections and the client script to empty and always raises
        /// OnModelUpdated with true. UserCode, DeptCode, RepositoryDbType and ServiceURL keep their
        /// values.
        /// </summary>
        public void NewDocument()
        {
            Connections = new KeyValueCollection();
            ControlList = new List<ControlElement>();
            ServerScripts = new KeyValueCollection();
            DataSources = new KeyValueCollection();
            Variables = new List<string>();
            JScript = "";

            if (OnModelUpdated != null)
            {
                OnModelUpdated(this, new UpdatedEventArgs(true));
            }
        }
    }

    /// <summary>
    /// A tree node keyed by a control or parent name that links to its parent and children in the
    /// hierarchy built by getHierarchyControlTree.
    /// </summary>
    public class ControlTreeNode : KeyValueItem
    {
        /// <summary>
        /// Used for parent placeholders, which have no ControlElement.
        /// </summary>
        public ControlTreeNode(String key) : base(key) { }
        public ControlTreeNode(String key, ControlElement ele) : base(key) { 
            this.ControlElement = ele;
        }

        public ControlTreeNode Parent { get; set; }
        public KeyValueCollection Chilrens { get; set; }

        public ControlElement ControlElement { get; set; }
        /// <summary>
        /// True only when Chilrens exists and has at least one entry. Nodes built for controls have
        /// Chilrens null until a child is attached.
        /// </summary>
        public Boolean HasChildrens
        {
            get { return Chilrens != null && Chilrens.Count > 0; }
        }
    }
}
