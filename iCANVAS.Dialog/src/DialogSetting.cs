/*
 * Holds process-wide settings for the file dialogs in the static members of DialogSetting. It also
 * keeps per-user dialog layout and last-used folders in a DialogConfig, which is persisted as
 * UTF-8 XML under the user's Documents folder. The first getConfiguration call creates and loads
 * that DialogConfig. The window-size, tree-width and folder-path helpers change only that
 * in-memory copy, and nothing reaches disk until SaveDialogConfig runs. Repository options and
 * session values are string dictionaries filled through their set methods and read back with a
 * caller-supplied default.
 */
using System;
using System.Collections.Generic;
using System.Text;

using iCANVAS.Common;

namespace iCANVAS.Dialog
{
    /// <summary>
    /// Result of one file dialog. An explicitly set code marks the result as pointing at an
    /// existing file; without one, a generated unique code is handed out instead.
    /// </summary>
    public class FileDialogResult
    {
        private string mFileCode;
        private string mUniqueFileCode;

        public FileDialogResult()
        {
            // Generated once per instance, so repeated reads of FileCode on a fresh result return
            // the same key until an explicit code is assigned.
            mUniqueFileCode = Utility.GetUniqueKey("REP");
        }

        public enFolderNameSpace FolderNameSpace { get; set; }
        public String FileCode
        {
            // Falls back to the generated key when the explicit code is null or empty, so a fresh
            // result still yields a code while IsEmpty reports true.
            get { return String.IsNullOrEmpty(mFileCode) ? mUniqueFileCode : mFileCode; }
            set { mFileCode = value; }
        }
        public String FileName { get; set; }
        public String FileDescription { get; set; }
        public String FolderCode { get; set; }

        /// <summary>
        /// Looks only at the explicit code, not at FileCode, and always returns the opposite of
        /// IsOverwrite.
        /// </summary>
        public bool IsEmpty()
        {
            return String.IsNullOrEmpty(mFileCode);
        }

        public bool IsOverwrite
        {
            get { return !String.IsNullOrEmpty(mFileCode); }
        }
    }

    public static class DialogSetting
    {
        /// <summary>
        /// Stays null until getConfiguration first runs; afterwards every static helper below
        /// shares this one instance.
        /// </summary>
        private static DialogConfig mConfiguration;
        /// <summary>
        /// Quoted, space-padded value text; the DeptPath setter stores whatever it is given, with
        /// no quoting added.
        /// </summary>
        private static String mDeptPath = " 'DEFAULT' ";
        private static int mLanguageIndex = -1;
        /// <summary>
        /// Same quoted, comma-separated form as mDeptPath, returned unchanged by ModuleCodes.
        /// </summary>
        private static string mModuleCodes = " 'SD', 'D0', 'MW' ,'MV', 'P0', 'WD', 'ST' ";
        private static String mLanguageCode = "kr";
        private static int mFolderNameSpace = 321;
        private static int mMaxFilterItemCount = 5000;
        private static int mMaxFileNameBytes = 256;
        private static Dictionary<String, String> mServerOptions = new Dictionary<String, String>();
        public static Dictionary<String, DBMSInfo> DBMSList = new Dictionary<String, DBMSInfo>();
        public static Dictionary<string, string> SessionValues = new Dictionary<string, string>();
        public static String UserCode { get; set; }
        public static String UserName { get; set; }
       
        /// <summary>
        /// The first call builds the config and loads the saved file; later calls return the same
        /// instance, so changes made through the helpers accumulate in memory until Save.
        /// </summary>
        public static DialogConfig getConfiguration()
        {
            if (mConfiguration == null)
            {
                mConfiguration = new DialogConfig();
                mConfiguration.Open();
            }
            return mConfiguration;
        }
        public static string DeptPath
        {
            get { return mDeptPath; }

            set { mDeptPath = value; }
        }

        public static IXRIRIA.ZENRELIO.Core.enDBType RepositoryDbType { get; set; }
        private static IXRIRIA.ZENRELIO.Core.enSchemaMethod? mSchemaType;
        public static IXRIRIA.ZENRELIO.Core.enSchemaMethod SchemaType
        {
            get
            {
                if (mSchemaType.HasValue)
                    return mSchemaType.Value;
                // Reads SCHEMATYPE from the repository options, with -1 as the fallback for a
                // missing key.
                int iType = Utility.ToInt(getRepositoryOption("SCHEMATYPE", "-1"), -1);
                if (iType >= 0)
                {
                    // Only a non-negative number is cached, so SCHEMATYPE has to be set through
                    // setRepositoryOption before the first read; with nothing cached, the
                    // following Value access throws InvalidOperationException.
                    mSchemaType = (IXRIRIA.ZENRELIO.Core.enSchemaMethod)iType;                    
                }
                return mSchemaType.Value;
            }
        }
        
        public static String ServiceURL { get; set; }

        public static String getContextURL()
        {
            // Keeps everything before the first "/servlet/", so "/app/servlet/Run" gives "/app".
            // ServiceURL needs to contain that segment, because IndexOf returns -1 otherwise and
            // Substring rejects a negative length.
            if(ServiceURL!=null)
                return ServiceURL.Substring(0, ServiceURL.IndexOf("/servlet/"));
            else
                return "";
        }

        public static enDialogType DialogType { get; set; }

        public static bool IsDesigner { get; set; }

        public static int LanguageIndex
        {
            get { return mLanguageIndex; }
            set { mLanguageIndex = value; }
        }

        public static string ModuleCodes
        {
            get { return mModuleCodes; }
            set { mModuleCodes = value; }
        }

        public static string LanguageCode
        {
            get { return mLanguageCode; }
            set
            {
                // Null or empty input falls back to "kr"; other input is lower-cased and trimmed,
                // so " JP " becomes "jp" and selects ja-JP.
                mLanguageCode = String.IsNullOrEmpty(value) ? "kr" : value.ToLower().Trim();
                // Changes only the culture of the thread running this setter, which affects number
                // formatting there, including the window-size string built by SetDialogWindowSize.
                switch (mLanguageCode)
                {
                    case "ja":
                    case "jp":
                        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ja-JP");
                        break;
                    case "kr":
                    case "ko":
                        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ko-KR");
                        break;
                    case "ch":
                    case "zh":
                        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("zh-CN");
                        break;
                    case "vi":
                        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("vi-VN");
                        break;
                    case "en":
                    // Any unlisted code gets en-US, but mLanguageCode keeps the unlisted value as
                    // entered.
                    default:
                        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                        break;
                }
            }
        }

        public static int FolderNameSpace
        {
            get { return mFolderNameSpace; }
            set { mFolderNameSpace = value; }
        }

        public static int MaxFilterItemCount
        {
            // The getter never returns less than 100000: the default 5000 reads back as 100000,
            // and a stored value passes through only when it is larger.
            get { return Math.Max(100000, mMaxFilterItemCount); }
            set { mMaxFilterItemCount = value; }
        }

        public static int MaxFileNameBytes
        {
            get { return mMaxFileNameBytes; }
            set { mMaxFileNameBytes = value; }
        }

        public static string DefaultFont { get; set; }

        private static string mFilter;

        public static string Filter
        {
            get { return mFilter; }
            set { mFilter = value; }
        }

        public static int FileFilterDefaultIndex { get; set; }

        public static string FileName { get; set; }
        public static string FileDescription { get; set; }

        public static bool UseReportBackupRestore
        {
            get
            {
                // A missing key gives false; otherwise the stored text goes through Utility.ToBool
                // with false as its default.
                if (mServerOptions != null && mServerOptions.ContainsKey("USE_DIALOG_REPORT_BACKUP"))
                {
                    return Utility.ToBool(mServerOptions["USE_DIALOG_REPORT_BACKUP"], false);
                }
                else
                {
                    return false;
                }
            }
        }

        public static string ReportServiceURL
        {
            get
            {
                // Unlike getContextURL, an empty or null ServiceURL yields null rather than "". It
                // uses the same prefix rule, so "/app/servlet/Run" gives
                // "/app/servlet/DataSet.maf".
                if (!String.IsNullOrEmpty(ServiceURL))
                {
                    return ServiceURL.Substring(0, ServiceURL.IndexOf("/servlet/")) + "/servlet/DataSet.maf";
                }
                else
                {
                    return null;
                }
            }
        }

        public static bool HasRepositoryOptions
        {
            get { return mServerOptions != null && mServerOptions.Count > 0; }
        }

        
        /// <summary>
        /// Returns defValue for an absent key; a present value is passed through Utility.ToString
        /// with defValue as its fallback.
        /// </summary>
        public static String getRepositoryOption(String key, String defValue)
        {
            if (mServerOptions.ContainsKey(key))
                return Utility.ToString(mServerOptions[key], defValue);
            else
                return defValue;
        }
        /// <summary>
        /// Inserts or overwrites, so a repeated key keeps only its last value.
        /// </summary>
        public static void setRepositoryOption(String key, String value)
        {
            if (mServerOptions.ContainsKey(key))
                mServerOptions[key] = value;
            else
                mServerOptions.Add(key, value);
        }

        /// <summary>
        /// Copies the values into a new list, so sorting leaves DBMSList untouched. Order comes
        /// from DBMSInfo.CompareTo, by Name, and a null DBMSList gives an empty list.
        /// </summary>
        public static List<DBMSInfo> getDBMSSortList()
        {
            List<DBMSInfo> dbList = new List<DBMSInfo>();
            if (DBMSList == null)
                return dbList;

            foreach (DBMSInfo info in DBMSList.Values)
            {
                dbList.Add(info);
            }
            dbList.Sort();
            return dbList;
        }

        /// <summary>
        /// Created on the first AddUserRole; until then HasUserRole answers false for every code.
        /// </summary>
        private static List<String> mUserRoles;

        public static void AddUserRole(String code)
        {
            if (mUserRoles == null)
                mUserRoles = new List<string>();

            // Duplicates are ignored, so each code is held once.
            if (!mUserRoles.Contains(code))
            {
                mUserRoles.Add(code);
            }
        }

        public static bool HasUserRole(String code)
        {
            if (mUserRoles == null)
                return false;
            else
                return mUserRoles.Contains(code);
        }

        /// <summary>
        /// Same lookup-with-default as the repository options, but over the public SessionValues
        /// dictionary, which callers can also change directly.
        /// </summary>
        public static String getSessionValue(String key, String defValue)
        {
            if (SessionValues.ContainsKey(key))
                return Utility.ToString(SessionValues[key], defValue);
            else
                return defValue;
        }
        public static void setSessionValue(String key, String value)
        {
            if (SessionValues.ContainsKey(key))
                SessionValues[key] = value;
            else
                SessionValues.Add(key, value);
        }

        /// <summary>
        /// The config matches entries on Domain and ModuleCode. Failures are logged and swallowed,
        /// and the change stays in memory until SaveDialogConfig.
        /// </summary>
        public static void setCurrentFolderPath(Path p)
        {
            try
            {
                getConfiguration().setCurrentPath(p);
            }
            catch(Exception ex)
            {
                LogManager.WriteLog("SaveCurrentFolderPath", ex);
            }
        }

        public static Path getCurrentFolderPath(string domain, string moduleCode)
        {
            try
            {
                // Returns null both when no entry matches and when reading the config fails, so
                // callers cannot tell the two cases apart.
                return getConfiguration().getCurrentPath(domain, moduleCode);
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("SaveCurrentFolderPath", ex);
                return null;
            }
        }

        public static void SetDialogWindowSize(System.Windows.Window win)
        {
            try
            {
                // Stored as "Left,Top,Width,Height", the comma-separated format that
                // GetDialogWindowSize splits.
                string strWindowSize = win.Left.ToString() + "," + win.Top.ToString() + "," + win.Width.ToString() + "," + win.Height.ToString();
                getConfiguration().FileDialogRect = strWindowSize;
            }
            catch(Exception ex)
            {
                LogManager.WriteLog("SaveCurrentFolderPath", ex);
            }
        }
        public static System.Drawing.Rectangle GetDialogWindowSize()
        {
            // Returned all zero when nothing is stored, when fewer than four parts are present, or
            // when parsing throws.
            System.Drawing.Rectangle rect =  new System.Drawing.Rectangle();
            try
            {
                string strWindowSize = getConfiguration().FileDialogRect;
                if (!String.IsNullOrEmpty(strWindowSize))
                {
                    string[] strPos = strWindowSize.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strPos.Length >= 4)
                    {
                        // Negative positions are clamped to 0.
                        rect.Location = new System.Drawing.Point(Math.Max(0, Utility.ToInt(strPos[0], 0)), Math.Max(0, Utility.ToInt(strPos[1], 0)));
                        // Width is held at 480 or more and height at 300 or more, so
                        // "10,-5,400,200" gives location (10,0) and size 480 by 300.
                        rect.Width = Math.Max(480, Utility.ToInt(strPos[2], 480));
                        rect.Height = Math.Max(300, Utility.ToInt(strPos[3], 480));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("GetDialogWindowSize", ex);
            }
            return rect;
        }

        public static double GetDialogTreeAreaWidth()
        {
            try
            {
                // A stored width of zero or less, or a failure while loading, yields 0.
                double width = getConfiguration().TreeAreaWidth;
                if (width > 0)
                {
                    return width;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("GetDialogTreeAreaWidth", ex);
            }
            return 0;
        }

        public static void SetDialogTreeAreaWidth(double width)
        {
            try
            {
                getConfiguration().TreeAreaWidth = width;
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("SetDialogTreeAreaWidth", ex);
            }
        }

        /// <summary>
        /// Only this call writes the layout and folder settings to disk; errors inside Save are
        /// logged, not thrown.
        /// </summary>
        public static void SaveDialogConfig()
        {
            getConfiguration().Save();
        }
    }

    /// <summary>
    /// 마지막 폴더 경로를 list에 저장
    /// </summary>
    [Serializable]
    public class Path
    {
        [System.Xml.Serialization.XmlAttribute]
        public String ModuleCode { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public String Domain { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public enFolderNameSpace FolderNamespace { get; set; }
        /// <summary>
        /// setCurrentPath replaces this list as a whole on a matching entry rather than merging
        /// into it.
        /// </summary>
        [System.Xml.Serialization.XmlArray]
        public List<String> Paths { get; set; }
    }

    /// <summary>
    /// Database entry held in DBMSList; ordering uses String.CompareTo on Name, which compares by
    /// the current culture.
    /// </summary>
    public class DBMSInfo : IComparable<DBMSInfo>
    {
        public String Code { get; set; }
        public String Name { get; set; }
        public String DBMS_SID { get; set; }
        public IXRIRIA.ZENRELIO.Core.enDBType DbType { get; set; }


        #region IComparable<DBMSInfo> 멤버

        public int CompareTo(DBMSInfo other)
        {
            return Name.CompareTo(other.Name);
        }

        #endregion
    }

    /// <summary>
    /// Serialized as a whole with Utility.SerializeXML; Open copies back only FileDialogRect,
    /// TreeAreaWidth and CurrentFolderPaths.
    /// </summary>
    [Serializable]
    public class DialogConfig
    {
        [System.Xml.Serialization.XmlIgnore]
        private const string COFIG_FILE_NAME = "DialogConfig.config";

        /// <summary>
        /// Resolves to an IxriRia\Common folder under the current user's Documents directory.
        /// </summary>
        private string  getConfigPath(){
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), @"IxriRia\Common");
        }

        [System.Xml.Serialization.XmlElement]
        public string FileDialogRect { get; set; }

        [System.Xml.Serialization.XmlElement]
        public double TreeAreaWidth { get; set; }

        [System.Xml.Serialization.XmlArray]
        public List<Path> CurrentFolderPaths { get; set; }

        public Path getCurrentPath(string domain, string module)
        {
            if (CurrentFolderPaths != null)
            {
                foreach (Path pp in CurrentFolderPaths)
                {
                    // The first entry whose Domain and ModuleCode both equal the arguments wins;
                    // the result is null when the list is absent or nothing matches.
                    if (domain == pp.Domain && module == pp.ModuleCode)
                    {
                        return pp;
                    }
                }
            }
            return null;
        }

        public void setCurrentPath(Path path)
        {
            if (CurrentFolderPaths == null)
                CurrentFolderPaths = new List<Path>();

            foreach (Path pp in CurrentFolderPaths)
            {
                // An existing entry only gets its Paths replaced; its FolderNamespace keeps its
                // earlier value.
                if (path.Domain == pp.Domain && path.ModuleCode == pp.ModuleCode)
                {
                    pp.Paths = path.Paths;
                    return;
                }
            }

            // The caller's object itself is stored, not a copy, so later changes to it show up in
            // the config.
            CurrentFolderPaths.Add(path);
        }
        public void Save()
        {
            string tempDic = "";
            try
            {
                // Creates the Documents subfolder on the first save, since WriteAllText does not
                // create missing directories.
                tempDic = getConfigPath();
                if (!System.IO.Directory.Exists(tempDic))
                {
                    System.IO.Directory.CreateDirectory(tempDic);
                }
                tempDic = System.IO.Path.Combine(tempDic, COFIG_FILE_NAME);

                if (System.IO.File.Exists(tempDic))
                {
                    System.IO.File.Delete(tempDic);
                }

                String serializedXML = Utility.SerializeXML(this);
                System.IO.File.WriteAllText(tempDic, serializedXML, System.Text.Encoding.UTF8);
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Save Dialog Config", ex);
            }
        }
        public void Open()
        {
            try
            {
                string tempDic = getConfigPath();
                tempDic = System.IO.Path.Combine(tempDic, COFIG_FILE_NAME);
                DialogConfig temp = new DialogConfig();
                // A missing or unreadable file throws here and is logged, leaving this instance's
                // properties at their defaults. The DeserializeXML result replaces the
                // DialogConfig assigned on the line above.
                temp = Utility.DeSerializeXML(System.IO.File.ReadAllText(tempDic, System.Text.Encoding.UTF8), typeof(DialogConfig)) as DialogConfig;

                if (temp != null)
                {
                    // Values are copied into this instance instead of replacing it, because
                    // getConfiguration already holds and returns a reference to this object.
                    CurrentFolderPaths = temp.CurrentFolderPaths;
                    FileDialogRect = temp.FileDialogRect;
                    TreeAreaWidth = temp.TreeAreaWidth;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteLog("Read Dialog Config", ex);
            }
        }
    }
}
