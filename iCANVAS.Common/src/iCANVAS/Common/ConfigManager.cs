/*
 * Persists designer settings as one XML file under the user's Personal folder: the server list,
 * last selected server, fonts, language, record and log limits, and backup settings. Most settings
 * live in static fields with two property sets over them. XmlSerializer reads and writes the
 * instance properties, and the rest of the program reads the static Default and Max properties
 * without an instance; these return built-in fallbacks and caps. Deserializing any instance
 * therefore sets those settings process-wide, while the server list and selection stay per
 * instance. Read tries XmlSerializer first and falls back to the element-by-element DeSerializeEx.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace iCANVAS.Common
{

    [Serializable]
    public class ConfigManager
    {
        /// <summary>
        /// These two are per instance, unlike the settings below; Read copies them from the
        /// temporary instance it deserializes.
        /// </summary>
        private List<ServerInfo> serverList = null;
        private ServerInfo lastSelectedServer = null;

        /// <summary>
        /// Shared static state: every ConfigManager instance reads and writes these same fields.
        /// The Default getters treat null, empty or non-positive values as unset.
        /// </summary>
        private static string fontName = null;
        private static string mLanguageCode = null;

        private static int fontSizeMax;
        private static int fontSize;

        private static int executeRecordCountMax;
        private static int executeRecordCount;

        private static int executeLogCountMax;
        private static int executeLogCount;

        private static string bckDir;
        private static int bckCycleMax;
        /// <summary>
        /// -1 marks the backup cycle as unset; DefaultBackupCycle turns any value of -1 or below
        /// into 7.
        /// </summary>
        private static int bckCycle = -1;

        private static string editorFontName = null;

        /// <summary>
        /// Settable through ConfigPath but excluded from XML, so each new instance starts at this
        /// folder under the Personal special folder.
        /// </summary>
        protected string configPath = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Lumenor\\iAUD");
        /// <summary>
        /// Shared by Save and Read, which combine it with configPath to form the full file path.
        /// </summary>
        protected static string filename = "ConfigiCanvasDesigner.config";
        public ConfigManager()
        {
            // Starting with an empty list lets addConfigItem and Read use ServerList on a fresh
            // instance without a null check.
            ServerList = new List<ServerInfo>();
        }

        /// <summary>
        /// Instance twin of FontSizeMax over the same static field. It returns the raw value and,
        /// with no XmlIgnore, is written to and read from the XML under its own property name.
        /// </summary>
        public int FontSizeMaximum
        {
            get { return fontSizeMax; }
            set { fontSizeMax = value; }
        }
        /// <summary>
        /// Negative caps read as 0, and DefaultFontSize treats 0 as no cap.
        /// </summary>
        public static int FontSizeMax
        {
            get
            {
                if (fontSizeMax < 0)
                    return 0;

                return fontSizeMax;
            }
            set { fontSizeMax = value; }
        }

        /// <summary>
        /// Same raw-versus-clamped pairing as FontSizeMaximum, also repeated for the log count and
        /// backup cycle maximums below.
        /// </summary>
        public int ExecuteRecortCountMaximun
        {
            get { return executeRecordCountMax; }
            set { executeRecordCountMax = value; }
        }
        public static int ExecuteRecordCountMax
        {
            get {
                if (executeRecordCountMax < 0)
                    return 0;

                return executeRecordCountMax; 
            }
            set { executeRecordCountMax = value; }
        }

        public int ExecuteLogCountMaximun
        {
            get { return executeLogCountMax; }
            set { executeLogCountMax = value; }
        }
        public static int ExecuteLogCountMax
        {
            get {
                if (executeLogCountMax < 0)
                    return 0;

                return executeLogCountMax;
            }
            set { executeLogCountMax = value; }
        }
        public int BackupCycleMaximum
        {
            get { return bckCycleMax; }
            set { bckCycleMax = value; }
        }
        /// <summary>
        /// Only clamps negatives to 0; DefaultBackupCycle does not consult this cap.
        /// </summary>
        public static int BackupCycleMax
        {
            get 
            { 
                if (bckCycleMax < 0)
                    return 0;

                return bckCycleMax; 
            }
            set { bckCycleMax = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the location out of the saved file, so a changed path lasts only for
        /// this instance.
        /// </summary>
        [XmlIgnore]
        public string ConfigPath
        {
            get { return configPath; }
            set { configPath = value; }
        }

        /// <summary>
        /// Serialized as a ServerInfoList element holding one ServerInfo element per entry, with
        /// values as attributes; DeSerializeEx reads the same shape.
        /// </summary>
        [System.Xml.Serialization.XmlArray("ServerInfoList")]
        public List<ServerInfo> ServerList
        {
            get { return serverList; }
            set { serverList = value; }
        }

        [System.Xml.Serialization.XmlElement("LastSelectedServer")]
        public ServerInfo LastSelectedServer
        {
            get { return lastSelectedServer; }
            set { lastSelectedServer = value; }
        }
        [System.Xml.Serialization.XmlElement("FontName")]
        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }
        [System.Xml.Serialization.XmlElement("EditorFontName")]
        public string EditorFontName
        {
            get { return editorFontName; }
            set { editorFontName = value; }
        }

        /// <summary>
        /// Falls back to Courier New when the editor font is null or empty.
        /// </summary>
        public static string EditorFont
        {
            get {
                return string.IsNullOrEmpty(editorFontName) ? "Courier New" : editorFontName;
            }
            set { editorFontName = value; }
        }

        /// <summary>
        /// Falls back to a fixed built-in font name when none is stored.
        /// </summary>
        public static string DefaultFont
        {
            get {
                return string.IsNullOrEmpty(fontName) ? "맑은 고딕" : fontName;
            }
            set { fontName = value; }
        }

        [System.Xml.Serialization.XmlElement("FontSize")]
        public int FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        /// <summary>
        /// A stored size of 0 or less gives 10. A positive stored size above a positive cap gives
        /// the cap, e.g. size 14 with cap 12 returns 12. The cap test looks at the stored size
        /// rather than val, so the fallback 10 is returned as is.
        /// </summary>
        public static int DefaultFontSize
        {
            get {
                int val = 0 >= fontSize ? 10 : fontSize;
                if(FontSizeMax > 0 && fontSize > FontSizeMax)
                    val = FontSizeMax;

                return val;
            }
            set { fontSize = value; }
        }

        [System.Xml.Serialization.XmlElement("ExecuteLogCount")]
        public int ExecuteLogCount
        {
            get { return executeLogCount; }
            set { executeLogCount = value; }
        }
        /// <summary>
        /// 0 or less gives 2000, then a positive cap applies to the result. Stored 0 with
        /// ExecuteLogCountMax 1000 returns 1000, and stored 1500 with cap 0 returns 1500.
        /// </summary>
        public static int DefaultMaxLogCount
        {
            get {
                int val = 0 >= executeLogCount ? 2000 : executeLogCount;
                if (ExecuteLogCountMax > 0 && val > ExecuteLogCountMax)
                    val = ExecuteLogCountMax;

                return val;
            }
            set { executeLogCount = value; }
        }

        [System.Xml.Serialization.XmlElement("LanguageCode")]
        public string LanguageCode
        {
            get { return mLanguageCode; }
            set { mLanguageCode = value; }
        }

        [System.Xml.Serialization.XmlElement("ExecuteRecortCount")]
        public int ExecuteRecortCount
        {
            get { return executeRecordCount; }
            set { executeRecordCount = value; }
        }

        /// <summary>
        /// Same scheme with a 500 fallback: stored 0 with cap 300 returns 300.
        /// </summary>
        public static int DefaultMaxRecordCount
        {
            get {
                int val = 0 >= executeRecordCount ? 500 : executeRecordCount;
                if (ExecuteRecordCountMax > 0 && val > ExecuteRecordCountMax)
                    val = ExecuteRecordCountMax;

                return val;
            }
            set { executeRecordCount = value; }
        }

        [System.Xml.Serialization.XmlElement("BackupDirectory")]
        public string BackupDirectory
        {
            get { return bckDir; }
            set { bckDir = value; }
        }
        /// <summary>
        /// Null or empty falls back to a Backup folder inside the same Personal-folder path that
        /// configPath points to.
        /// </summary>
        public static string DefaultBackupDirectory
        {
            get { 

                if (string.IsNullOrEmpty(bckDir))
                {
                    return System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Lumenor\\iAUD\\Backup");
                }

                return bckDir; 
            }
            set { bckDir = value; }
        }

        [System.Xml.Serialization.XmlElement("BackupCycle")]
        public int BackupCycle
        {
            get { return bckCycle; }
            set { bckCycle = value; }
        }

        /// <summary>
        /// Only -1 and below count as unset and give 7, so a stored 0 is returned as 0.
        /// </summary>
        public static int DefaultBackupCycle
        {
            get { return -1 >= bckCycle ? 7 : bckCycle; }
            set { bckCycle = value; }
        }
        /// <summary>
        /// Only items tagged ServerInfo are handled; any other tag, including null, falls through
        /// the switch with no change. A new item is appended unless IsContainItem finds one with
        /// the same URL give or take a trailing slash. Either way the passed object becomes
        /// LastSelectedServer, even when the list keeps an older equivalent entry. A null item
        /// throws inside the try and is swallowed.
        /// </summary>
        public void addConfigItem(ServerInfo sitem)
        {
            try
            {
                switch (sitem.Tag)
                {
                    case "ServerInfo":
                        if (ServerList == null)
                        {
                            ServerList = new List<ServerInfo>();
                        }

                        if (!IsContainItem(ServerList, sitem))
                        {
                            ServerList.Add(sitem);
                        }
                        LastSelectedServer = sitem;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Removing the last selected server selects the first one left, or none when the list is
        /// empty.
        /// </summary>
        public void removeCofingItem(ServerInfo sitem)
        {
            try
            {
                switch (sitem.Tag)
                {
                    case "ServerInfo":
                        // IsContainItem matches by URL, but List.Remove and the == test below
                        // compare references. Only the very same object instance is removed or
                        // deselected.
                        if (IsContainItem(ServerList, sitem))
                        {
                            ServerList.Remove(sitem);
                            if (LastSelectedServer == sitem)
                            {
                                if (0 < ServerList.Count)
                                {
                                    LastSelectedServer = ServerList[0];
                                }
                                else
                                {
                                    LastSelectedServer = null;
                                }
                            }
                        }
                        break;
                }
            }
            catch { }
        }
        /// <summary>
        /// Creates the folder if needed, deletes any existing file, then writes the XmlSerializer
        /// output as UTF-8. Failures are logged, not thrown, so callers get no signal that saving
        /// failed.
        /// </summary>
        public void Save()
        {
            string pathBase = "";
            try
            {
                pathBase = configPath;

                if (!System.IO.Directory.Exists(pathBase))
                {
                    System.IO.Directory.CreateDirectory(pathBase);
                }

                pathBase = System.IO.Path.Combine(pathBase, filename);

                if (System.IO.File.Exists(pathBase))
                {
                    System.IO.File.Delete(pathBase);
                }

                string contents = Utility.SerializeXML(this);
                System.IO.File.WriteAllText(pathBase, contents, System.Text.Encoding.UTF8);
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Save Config", ex);
            }
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string and throws for non-numeric or out-of-range
        /// text, which yields replaceVal; every caller here passes 0.
        /// </summary>
        private int readIntObj(string strVal, int replaceVal)
        {
            try { return System.Convert.ToInt32(strVal); }
            catch { return replaceVal; }
        }

        /// <summary>
        /// Fallback parser used by Read when XmlSerializer returns null. It scans every element by
        /// name regardless of nesting. For each value element it calls Read once to step onto the
        /// text node and takes its Value. An exception stops the scan and is swallowed, so settings
        /// read before the error stay applied.
        /// </summary>
        private void DeSerializeEx(XmlReader reader)
        {
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "ServerInfoList")
                        {
                        }

                        // ServerInfo elements are appended without an IsContainItem check, onto
                        // whatever list the instance already holds.
                        if (reader.Name == "ServerInfo")
                        {
                            if (ServerList == null)
                                ServerList = new List<ServerInfo>();
                            
                            ServerInfo sinfo = new ServerInfo();
                            sinfo.ContextURL = reader.GetAttribute("ContextURL");
                            sinfo.Name = reader.GetAttribute("Name");
                            sinfo.Tag = reader.GetAttribute("Tag");
                            ServerList.Add(sinfo);
                        }

                        // Builds a new object from the element's attributes, so it is never the
                        // same instance as a list entry and removeCofingItem's reference test will
                        // not match it.
                        if (reader.Name == "LastSelectedServer")
                        {
                            LastSelectedServer = new ServerInfo();
                            lastSelectedServer.ContextURL = reader.GetAttribute("ContextURL");
                            lastSelectedServer.Name = reader.GetAttribute("Name");
                            lastSelectedServer.Tag = reader.GetAttribute("Tag");
                        }

                        if (reader.Name == "FontName")
                        {
                            reader.Read();
                            FontName = reader.Value;
                        }

                        if (reader.Name == "LanguageCode")
                        {
                            reader.Read();
                            LanguageCode = reader.Value;
                        }

                        if (reader.Name == "FontSize")
                        {
                            reader.Read();
                            FontSize = readIntObj(reader.Value, 0);
                        }

                        if (reader.Name == "ExecuteRecortCount")
                        {
                            reader.Read();
                            ExecuteRecortCount = readIntObj(reader.Value, 0);
                        }

                        if (reader.Name == "ExecuteLogCount")
                        {
                            reader.Read();
                            ExecuteLogCount = readIntObj(reader.Value, 0);
                        }

                        if (reader.Name == "BackupCycle")
                        {
                            reader.Read();
                            // Unparsable numbers become 0. The Default getters treat 0 as unset
                            // for font size and counts, but BackupCycle keeps 0 as a real value.
                            BackupCycle = readIntObj(reader.Value, 0);
                        }

                        if (reader.Name == "BackupDirectory")
                        {
                            reader.Read();
                            BackupDirectory = reader.Value;
                        }
                        // The maximums appear under their property names, matching what
                        // XmlSerializer writes for these undecorated instance properties.
                        if (reader.Name == "FontSizeMaximum")
                        {
                            reader.Read();
                            FontSizeMaximum = readIntObj(reader.Value, 0);
                        }

                        if (reader.Name == "ExecuteRecortCountMaximun")
                        {
                            reader.Read();
                            ExecuteRecortCountMaximun = readIntObj(reader.Value, 0);
                        }

                        if (reader.Name == "ExecuteLogCountMaximun")
                        {
                            reader.Read();
                            ExecuteLogCountMaximun = readIntObj(reader.Value, 0);
                        }

                        if (reader.Name == "BackupCycleMaximum")
                        {
                            reader.Read();
                            BackupCycleMaximum = readIntObj(reader.Value, 0);
                        }                        
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Deserializing into a temporary instance already assigns every static setting as a side
        /// effect. Only the server list, when non-empty, and the last selected server are then
        /// copied into this instance. If XmlSerializer fails, it logs and returns null, and the
        /// file is read again for DeSerializeEx. A missing file throws from ReadAllText and is only
        /// logged, leaving current values unchanged.
        /// </summary>
        public void Read()
        {
            try
            {
                string pathBase = configPath;
                pathBase = System.IO.Path.Combine(pathBase, filename);
                ConfigManager temp = new ConfigManager();
                
                temp = Utility.DeSerializeXML(System.IO.File.ReadAllText(pathBase, System.Text.Encoding.UTF8), typeof(ConfigManager)) as ConfigManager;
                if (temp != null)
                {
                    // Amounts to a plain copy, so a file without LastSelectedServer clears the
                    // current selection.
                    LastSelectedServer = temp.LastSelectedServer != null ? temp.LastSelectedServer : null;
                    // An empty saved list keeps the current list instead of clearing it.
                    if (0 < temp.ServerList.Count)
                        ServerList = temp.ServerList;
                }
                else {
                    string strWord = System.IO.File.ReadAllText(pathBase, System.Text.Encoding.UTF8);
                    if(!string.IsNullOrEmpty(strWord)) {

                        using (StringReader sr = new StringReader(strWord.ToString()))
                        {
                            XmlReader reader = XmlReader.Create(sr);
                            DeSerializeEx(reader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Read Config", ex);
            }
        }

        public static bool IsContainItem(List<ServerInfo> items, ServerInfo sitem, bool isOverwrite = false)
        {
            bool isContain = false;
            ServerInfo overwrite = null;

            try
            {
                // A null sitem, ContextURL or list throws before any match is recorded. The catch
                // reports that as contained, so addConfigItem skips the item, and with overwrite
                // still null the finally block changes nothing.
                if (sitem.ContextURL.EndsWith("/"))
                {
                    if (items.Find(x => x.ContextURL == sitem.ContextURL) != null
                        || items.Find(x => x.ContextURL == sitem.ContextURL.Substring(0, sitem.ContextURL.LastIndexOf("/"))) != null)
                    {
                        isContain = true;
                        overwrite = items.Find(x => x.ContextURL == sitem.ContextURL);
                        if(overwrite == null)
                            overwrite = items.Find(x => x.ContextURL == sitem.ContextURL.Substring(0, sitem.ContextURL.LastIndexOf("/")));
                    }
                }
                else
                {
                    if (items.Find(x => x.ContextURL == sitem.ContextURL) != null
                        || items.Find(x => x.ContextURL == sitem.ContextURL + "/") != null)
                    {
                        isContain = true;
                        overwrite = items.Find(x => x.ContextURL == sitem.ContextURL);
                        if (overwrite == null)
                            overwrite = items.Find(x => x.ContextURL == sitem.ContextURL + "/");
                    }
                }
            }
            catch { isContain = true; } //catch에 걸린 것은 버그이기에 추가 동작 X
            finally
            {
                if (isOverwrite && isContain && overwrite != null)
                {
                    items.Remove(overwrite);
                    items.Add(sitem);
                }
            }

            return isContain;
        }
    }
}
