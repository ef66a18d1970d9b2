/*
 * Holds the designer's user settings, works out the folders and files they live in, and saves or
 * loads them as XML. The folder methods start from an optional WorkFolderPath or from an
 * application folder under the user's Personal folder, and they create missing directories as they
 * go. Save serializes the whole object through XmlSerializer into Application.Config in the Config
 * folder. Open reads that file back, after first moving an older copy from beside the application,
 * and copies the parsed values field by field into this instance. Every instance, including those
 * XmlSerializer builds while reading, starts with defaults chosen from the current thread culture.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Globalization;
using System.Xml.Serialization;
using System.Drawing;
using System.Threading;
using IxriRia.Meta.Const;
using QueryBuilder.Diagram.Core;

namespace IxriRia.Meta.Config
{
	/// <summary>
	/// Config 파일에 대한 처리 Help 클래스
	/// Config 파일에 대한 경로를 읽어드리고, 상세정보를 확인한다.
	/// </summary>	
    [Serializable()]
    [XmlInclude(typeof(ServerInfoItem))]
    public  class ConfigHelper
    {
        #region Private Fields

        private bool mUseMultiLineDescription;
		/// <summary>
		/// Created in the constructor so ServerList is not null on a fresh instance. Open can
		/// replace it with the list read from XML.
		/// </summary>
		private BaseCollectionList serverList = null;
        private StartWindowStyle windowLayoutStyle = StartWindowStyle.Ribbon;
        /// <summary>
        /// The constructor overwrites this value from the thread culture, so the default here only
        /// applies if culture lookup throws.
        /// </summary>
        private CultureLocale cultureLocale = default(CultureLocale);
        /// <summary>
        /// Exposed and serialized as CoreDebugLevel. Open's error path sets it to 55.
        /// </summary>
        private int coreDebugLevell = 5;
        private string skinName = "";
        private int queryMaxRowCount = 500;
        private int FMaxExecuteDMLCount = 30;
        private bool FAutoCreateFolder = false;  
        /// <summary>
        /// Only readable through the get-only RepositoryName, so XmlSerializer never writes or
        /// reads it.
        /// </summary>
        private string FRepositoryName = "MTXRPTY";
        private bool FCategorySet=false;
        private bool FWriteLog = false;
        /// <summary>
        /// Open resets this to true before reading, so it stays true whenever no config file
        /// exists.
        /// </summary>
        private bool FNotSaveMetaToDB = true;
        private bool supportCLOB;
        private string fontName = "";
        private string FDiagramLanguage = "";
        /// <summary>
        /// Null or empty means the folder methods fall back to the Personal-folder default.
        /// </summary>
        private string workFolderPath;
        private bool useFileExtention = false;

        #endregion Private Fields

		#region Public Constructor

		/// <summary>
		/// XmlSerializer calls this parameterless constructor during deserialization too, so every
		/// parsed object first gets these culture defaults and then the values found in the XML.
		/// </summary>
		public ConfigHelper()
		{
			this.serverList = new BaseCollectionList();
            try
            {
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                // Matches on the exact culture name. For example "zh-TW" maps to Chinese, while
                // "en-US" or "fr-FR" take the English default.
                switch (ci.Name)
                {
                    case "ja-JP":
                        cultureLocale = CultureLocale.Japanese;
                        // Only the Japanese culture also presets a font name. getFont then uses
                        // that name because FontName is no longer empty.
                        fontName = "Meiryo UI";
                        break;
                    case "ko-KR":
                        cultureLocale = CultureLocale.Korean;
                        break;
                    case "zh-CN":
                    case "zh-HK":
                    case "zh-MO":
                    case "zh-SG":
                    case "zh-TW":
                    case "zh-CHS":
                    case "zh-CHT":
                        cultureLocale = CultureLocale.Chinese;
                        break;
                    default:
                        cultureLocale = CultureLocale.English;
                        break;
                }
                
            }
            catch { }
		}

		#endregion Public Constructor

        #region Path 계산

        // 작업 폴더  
        public string CurrentDirecroty(string path)
        {
            // Builds a working path. A WorkFolderPath that is set and exists wins. Otherwise the
            // application folder under Personal is used. When path is non-empty it is appended as
            // a subfolder and created if missing, so WorkFolderPath "D:\Work" with path "Down"
            // gives D:\Work\Down.
            string fullPath;
            DirectoryInfo info;
            string patht2;
            try
            {
                //'작업 폴더가 지정되어 있으면 이를 우선으로 정한다.
                if (!string.IsNullOrEmpty(WorkFolderPath))
                {
                    // A WorkFolderPath that is set but does not exist is ignored without error,
                    // and control drops to the Personal-folder default below.
                    if (Directory.Exists(WorkFolderPath))
                    {
                        info = new DirectoryInfo(WorkFolderPath);
                        // An empty path returns WorkFolderPath exactly as stored, not the
                        // normalized FullName used in the other branch.
                        if (string.IsNullOrEmpty(path))
                        {
                            return WorkFolderPath;
                        }
                        else
                        {
                            fullPath = Path.Combine(info.FullName, path);
                            if (!(Directory.Exists(fullPath)))
                            {
                                Directory.CreateDirectory(fullPath);
                            }
                            return fullPath;
                        }

                    }
                }
                patht2 = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "iMETADesigner");

                if (string.IsNullOrEmpty(patht2)) patht2 = System.Environment.CurrentDirectory;

                if (string.IsNullOrEmpty(path))
                {
                    return patht2;
                }
                else
                {
                    fullPath = Path.Combine(patht2, path);


                    if (!(Directory.Exists(fullPath)))
                    {
                        Directory.CreateDirectory(fullPath);
                    }
                    return fullPath;
                }
            }
            catch (System.Exception ex)
            {
                // If anything above throws, the base folder is recomputed. A non-empty path then
                // returns that base folder itself, created if needed, rather than the requested
                // subfolder.
                patht2 = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "iMETADesigner");

                if (string.IsNullOrEmpty(patht2)) patht2 = System.Environment.CurrentDirectory;

                if (string.IsNullOrEmpty(path))
                {
                    return patht2; ;
                }
                else
                {
                    fullPath = patht2;

                    if (!(Directory.Exists(fullPath)))
                    {
                        Directory.CreateDirectory(fullPath);
                    }
                    return fullPath;
                }
            }
        }

        public string GetConfigDirectory()
        {
			// Always uses the Config subfolder of the Personal-based application folder and
			// ignores WorkFolderPath, so settings stay in one place whatever work folder is
			// chosen. Failures are rethrown wrapped with a fixed message.
			string fullPath = "";
			try
			{
                fullPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal), "iMETADesigner");

                if (string.IsNullOrEmpty(fullPath)) fullPath = System.Environment.CurrentDirectory;
                DirectoryInfo info = new DirectoryInfo(fullPath);
                fullPath = Path.Combine(fullPath, "Config");

				if(!(Directory.Exists(fullPath)))
				{
					Directory.CreateDirectory(fullPath);
				}
			}
			catch(Exception err)
			{
                throw new Exception("Config directory create fail", err);
			}
			return fullPath;
        }

        public string GetConfigDirectoryOld()
        {
            // Gives the config folder's earlier location, a Config folder next to the
            // application's base directory. Open uses it to find a file to migrate.
            string fullPath = "";
            try
            {
                string fullPath2 = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                // The trailing separator makes DirectoryInfo treat the whole string as the
                // directory, so Parent steps up one level. For example "C:\App\bin\" yields
                // "C:\App", giving "C:\App\Config".
                if (string.IsNullOrEmpty(fullPath2)) fullPath2 = System.Environment.CurrentDirectory + "\\";
                DirectoryInfo info = new DirectoryInfo(fullPath2);
                fullPath = info.Parent.FullName;
                fullPath = Path.Combine(fullPath, "Config");

                if (!(Directory.Exists(fullPath)))
                {
                    Directory.CreateDirectory(fullPath);
                }
            }
            catch (Exception err)
            {
                throw new Exception("Config directory create fail", err);
            }
            return fullPath;
        }

        public string GetLogDirectory()
        {
            // Logs sits under CurrentDirecroty(""), so it follows WorkFolderPath when that folder
            // exists.
            string fullPath = Path.Combine(CurrentDirecroty(""),"Logs");
			try
			{
				if(!(Directory.Exists(fullPath)))
				{
					Directory.CreateDirectory(fullPath);
				}
			
				// Converting through DirectoryInfo returns an absolute, normalized path even when
				// the base came from a relative current directory.
				DirectoryInfo info = new DirectoryInfo(fullPath);
				fullPath = info.FullName;
				info = null;
			}
			catch(Exception err)
			{
                throw new Exception("Log directory create fail", err);
			}
			return fullPath;
        }

        public string GetDownLoadDirectory()
        {
            // CurrentDirecroty already creates the Down subfolder in its normal path. The check
            // below also covers its error path, which returns the base folder.
            string fullPath = CurrentDirecroty("Down");
            try
            {
                if (!(Directory.Exists(fullPath)))
                {
                    Directory.CreateDirectory(fullPath);
                }

                DirectoryInfo info = new DirectoryInfo(fullPath);
                fullPath = info.FullName;
                info = null;
            }
            catch (Exception err)
            {
                throw new Exception("DownLoad directory create fail", err);
            }
            return fullPath;
        }

        public string GetDownLoadFilePath(string fileName)
        {
            // Removes an earlier download with the same name so the new file can be written and
            // opened.
            string retVal = Path.Combine(GetDownLoadDirectory(), fileName);
            // 이미 다운로드된 파일이 있는경우 Open할 수 없다.
            try
            {
                // Only IOException is caught, such as a file still open in another program. Other
                // errors like access denied propagate to the caller.
                if (File.Exists(retVal)) File.Delete(retVal);
            }
            catch (IOException ex)
            {
                // A locked "report.xlsx" becomes "report.xlsx.a". That name is not checked or
                // deleted, so an existing ".a" file stays as it is.
                retVal += ".a"; ;
            }

            return retVal;
        }

        public string GetCoreLogPath()
        {
            // One log file per calendar day, named Core_ followed by the local date in yyyy-MM-dd
            // form.
            return Path.Combine(GetLogDirectory(), string.Format("Core_{0:yyyy-MM-dd}.txt", DateTime.Now));
        }

        public string GetDockingLayoutFilePath(StartWindowStyle ws)
        {
            // Desktop has its own docking layout file. Every other window style shares the Ribbon
            // layout file.
            if (ws == StartWindowStyle.Desktop)
                return Path.Combine(GetConfigDirectory(), "MetaDockingLayoutDefault.Config");
            else
                return Path.Combine(GetConfigDirectory(), "MetaDockingLayoutRibbon.Config");
        }

        public string GetRibbonLayoutFilePath()
        {
            return Path.Combine(GetConfigDirectory(), "MetaRibbonLayout.Config");
        }

        public string GetMRUFilePath(string serviceUrl, string userCode)
        {
            // Gives each server and user their own MRU file. A serviceUrl without "/servlet/"
            // falls back to one shared file. A null serviceUrl throws.
            int servletIndex = serviceUrl.IndexOf("/servlet/");
            if (servletIndex >= 0)
            {
                // uniqe file name
                string filename = serviceUrl.Substring(0, servletIndex + 1) + userCode;
                string hash = "MRU_" + getMD5HASH(filename).ToUpper();
                return Path.Combine(GetConfigDirectory(), hash + ".ini");
            }
            else
                return Path.Combine(GetConfigDirectory(), "MetaDesignerMRU.ini");
        }


        #endregion Path 계산

        #region [ 데이타 속성 (XML) ]
        // XML로 보존할 내역만 PUBLIC 속성으로 사용한다.(직렬화)

        [XmlElement("ServerUrlList")]
        public BaseCollectionList ServerList
        {
            get { return this.serverList; }
            set { this.serverList = value; }
        }

        [XmlElement("WindowLayoutStyle")]
        public StartWindowStyle WindowLayoutStyle
        {
            get { return this.windowLayoutStyle; }
            set { this.windowLayoutStyle = value; }
        }

        [XmlElement("CultureLocale")]
        public CultureLocale CultureLocale
        {
            get { return this.cultureLocale; }
            set { this.cultureLocale = value; }
        }
        [XmlElement("CoreDebugLevel")]
        public int CoreDebugLevel
        {
            get { return this.coreDebugLevell; }
            set { this.coreDebugLevell = value; }
        }

        [XmlElement("SkinName")]
        public string SkinName
        {
            get { return this.skinName; }
            set { this.skinName = value; }
        }

        [XmlElement("UseMultiLineDescription")]
        public bool UseMultiLineDescription
        {
            get { return this.mUseMultiLineDescription; }
            set { this.mUseMultiLineDescription = value; }
        }


        [XmlElement("FontName")]
        public string FontName
        {
            get { return this.fontName; }
            set { this.fontName = value; }
        }

        /// <summary>
        /// Returns a 9-point font. A stored FontName wins, then the Japanese culture gets its
        /// preset UI font, and otherwise the system default is used. Any exception from creating
        /// the font also yields the system default.
        /// </summary>
        public Font getFont()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.fontName))
                {
                    return new Font(fontName, 9);
                }
                else if (this.CultureLocale == CultureLocale.Japanese)
                {
                    return new Font("Meiryo UI", 9);
                }
                else
                {
                    return SystemFonts.DefaultFont;
                }
            }
            catch
            {
                return SystemFonts.DefaultFont;
            }

        }


        [XmlElement("QueryMaxRowCount")]
        public int QueryMaxRowCount { get => this.queryMaxRowCount; set => this.queryMaxRowCount = value; }

        [XmlElement("MaxExecuteDMLCount")]
        public int MaxExecuteDMLCount { get => this.FMaxExecuteDMLCount; set => this.FMaxExecuteDMLCount = value; }

        [XmlElement("AutoCreateFolder")]
        public bool AutoCreateFolder { get => this.FAutoCreateFolder; set => this.FAutoCreateFolder = value; }

        [XmlElement("DisableAutoLink")]
        public bool DisableAutoLink
        {
            // Reads and writes a static on DiagramControl, so the value is shared by all instances
            // and all diagrams. Deserializing any ConfigHelper already changes it.
            get { return DiagramControl.DisableAutoLink; }
            set { DiagramControl.DisableAutoLink = value; }
        }
        /// <summary>
        /// Get-only, so XmlSerializer leaves it out of the XML and it always reports the field's
        /// initial value.
        /// </summary>
        public string RepositoryName { get { return this.FRepositoryName; } }

        [XmlElement("CategorySet")]
        public bool CategorySet { get => this.FCategorySet; set => this.FCategorySet = value; }


        [XmlElement("WriteLog")]
        public bool WriteLog { get => this.FWriteLog; set => this.FWriteLog = value; }
        [XmlElement("DiagramLanguage")]
        public string DiagramLanguage { get => this.FDiagramLanguage; set => this.FDiagramLanguage = value; }

        [XmlElement("NotSaveMetaToDB")]
        public bool NotSaveMetaToDB { get => this.FNotSaveMetaToDB; set => this.FNotSaveMetaToDB = value; }

        [XmlElement("SupportCLOB")]
        public bool SupportCLOB { get => supportCLOB; set => supportCLOB = value; }

        /// <summary>
        /// Consulted first by CurrentDirecroty and so also by the log and download folders.
        /// </summary>
        [XmlElement("WorkFolderPath")]
        public string WorkFolderPath { get => workFolderPath; set => workFolderPath = value; }

        [XmlElement("UseFileExtention")]
        public bool UseFileExtention { get => useFileExtention; set => useFileExtention = value; }

        #endregion [ 데이타 속성 (XML) ]

        #region [ 저장처리 ]

        public void Save()
        {
            // Every failure, including serialization errors, is swallowed, so a caller cannot tell
            // whether the file was written.
            try
            {
                string fullPath = Path.Combine(GetConfigDirectory(), "Application.Config");

                Debug.WriteLine(string.Format("<@>MTX<@>DBG\ti-META Designer\tWriteConfig:{0} [{1}]", fullPath, DateTime.Now.ToString("MM-dd hh:mm:ss.fff")));
                // Deleted first because the writer below opens in append mode. Without the delete,
                // the new XML would be appended after the old document.
                if (File.Exists(fullPath)) File.Delete(fullPath);

                string xml = GetXmlString();
                // The buffer size equals the XML length, and Encoding.UTF8 writes a byte order
                // mark that StreamReader recognizes when Open reads the file.
                StreamWriter objFile = new StreamWriter(fullPath, true, Encoding.UTF8, xml.Length);
                objFile.Write(xml);
                objFile.Close();
                objFile = null;
            }
            catch (Exception)
            {
            }
        }
        #endregion [ 저장처리 ]

        #region [ 읽기처리 ]

        /// <summary>
        /// 데이타 읽기 한다.
        /// </summary>
        public void Open()
        {
            // Reads Application.Config, migrating it from the old location if needed, and copies
            // the parsed settings into this instance. A missing file leaves current values
            // untouched, apart from NotSaveMetaToDB.
            string fullPath = Path.Combine(GetConfigDirectory(), "Application.Config");
            try
            {


                // Migration runs only when the new file is absent. The copy happens before the
                // delete, so a failed copy leaves the old file in place, and errors here are
                // ignored.
                if (!File.Exists(fullPath))
                {
                    try
                    {
                        String oldFilePath = Path.Combine(GetConfigDirectoryOld(), "Application.Config");
                        if (File.Exists(oldFilePath))
                        {
                            File.Copy(oldFilePath, fullPath);
                            File.Delete(oldFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                FNotSaveMetaToDB = true;
                if (File.Exists(fullPath))
                {
                    Debug.WriteLine(string.Format("<@>MTX<@>DBG\ti-META Designer\tReadConfig:{0} [{1}]",fullPath, DateTime.Now.ToString("MM-dd hh:mm:ss.fff")));

                    string xml = "";
                    StreamReader objFile = new StreamReader(fullPath, Encoding.UTF8);
                    xml = objFile.ReadToEnd();
                    objFile.Close();
                    objFile = null;
                    ConfigHelper config = new ConfigHelper();
                    config = SetSeriallizeXML(xml);
                    // Every serialized setting must be copied here by hand. A new XmlElement
                    // property that is not added to this list is written by Save but lost on Open.
                    if (config != null)
                    {
                        this.ServerList = config.ServerList;
                        this.WindowLayoutStyle = config.WindowLayoutStyle;
                        this.CultureLocale = config.CultureLocale;
                        this.coreDebugLevell = config.CoreDebugLevel;
                        this.skinName = config.SkinName;
                        this.FontName = config.FontName;
                        this.queryMaxRowCount = config.QueryMaxRowCount;
                        this.FMaxExecuteDMLCount = config.MaxExecuteDMLCount;
                        this.FAutoCreateFolder = config.AutoCreateFolder;
                        // Through the property this writes the DiagramControl static again, which
                        // deserialization has already set.
                        this.DisableAutoLink = config.DisableAutoLink;
                        this.FCategorySet = config.CategorySet;
                        this.FWriteLog = config.WriteLog;
                        this.FDiagramLanguage = config.DiagramLanguage;
                        this.FNotSaveMetaToDB = config.NotSaveMetaToDB;
                        this.UseMultiLineDescription = config.UseMultiLineDescription;
                        this.SupportCLOB = config.SupportCLOB;
                        this.WorkFolderPath = config.WorkFolderPath;
                        this.UseFileExtention=config.UseFileExtention;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the file cannot be read or parsed. It resets only these four
                // values, sets Korean and debug level 55 regardless of culture, and leaves every
                // other setting as it was.
                this.ServerList = new BaseCollectionList();
                this.WindowLayoutStyle = StartWindowStyle.Ribbon;     
                this.CultureLocale = CultureLocale.Korean;
                this.coreDebugLevell = 55;
            }

        }

        private string GetXmlString()
        {
            string strReturn = "";
            // Serializes the whole object, so every public read-write property, including
            // DisableAutoLink, ends up in the XML.
            System.Xml.Serialization.XmlSerializer objXMLSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ConfigHelper));

            //List에 대한 XML Serializer
            using (MemoryStream ms = new MemoryStream())
            {
                using (System.Xml.XmlTextWriter xmlTextW = new System.Xml.XmlTextWriter(ms, Encoding.UTF8))
                {
                    // Indented output keeps the stored file readable line by line.
                    xmlTextW.Formatting = System.Xml.Formatting.Indented;
                    objXMLSerializer.Serialize(xmlTextW, this);
                    // The stream position sits at the end after writing, so it is rewound before
                    // reading the text back.
                    ms.Seek(0, SeekOrigin.Begin);
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        strReturn = sr.ReadToEnd();
                    }
                }
            }
            return strReturn;
        }

        public ConfigHelper SetSeriallizeXML(string strXmlValue)
        {
            // The XML string is turned into bytes and deserialized into a new ConfigHelper.
            // Malformed XML throws InvalidOperationException, which reaches Open's catch.
            ConfigHelper config = new ConfigHelper();

            System.Xml.Serialization.XmlSerializer objXMLSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ConfigHelper));

            // Encodes with a UTF8Encoding that adds no byte order mark, which suits XML text that
            // is fed straight back to the serializer.
            byte[] buffer = StrToByteArray(strXmlValue);
            Stream ms = new MemoryStream(buffer);

            config = (ConfigHelper)objXMLSerializer.Deserialize(ms);
            ms.Close();
            return config;
        }

        private byte[] StrToByteArray(string str)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(str);
        }

        #endregion [ 읽기처리 ]

        #region 해쉬
        /// <summary>
        /// Returns the MD5 digest of the UTF-8 bytes as 32 lowercase hex characters. GetMRUFilePath
        /// uppercases it and uses it only to build a stable file name.
        /// </summary>
        public static string getMD5HASH(string input)
        {

            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // "x2" pads each byte to two lowercase hex digits, so byte 0x0A becomes "0a"
                    // and every digest has the same length.
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        #endregion 
    }
}
