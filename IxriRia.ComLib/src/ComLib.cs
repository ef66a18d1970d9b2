/*
 * Holds shared data classes and helpers for a report designer: plain holders for upload requests,
 * data loaders, database and table info, report-server entries, sheet tags, cell events and query
 * history, plus a file-based resource reader and the static CommonFun toolbox. CommonFun builds
 * every local folder (Log, Down, BackUp, Templates, CommonFiles) relative to the application base
 * directory and creates them on demand. Its file copy, backup, cleanup and regenerate helpers
 * route deletes through Retry, which repeats an action on IOException. SQLHistory loads an XML
 * history file once in its constructor, appends executed queries, trims the oldest entries beyond
 * Count and saves through CommonFun.XmlSave. Most failures are published to ExceptionManager or
 * logged and swallowed rather than thrown, so callers usually get an empty, null or default result
 * instead of an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using IxriRia.Base;
using IxriRia.Meta.Util;
using System.Resources;
using System.Runtime.InteropServices;
using MatrixCoreLib;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Net;

namespace IxriRia.ComLib
{
    #region 서버에 올라가는(쿼리 결과 Xml fast Tag, 비고준비)
    /// <summary>
    /// 서버에 올리는  파일에 대한 정보 인 Query, DeleteFile, Fast tag, reportInfo 정보를 가지고 있는 MTXUpLoadFileTagInfo클래스 입니다. 
    /// 이 정보는 MTXExecuter로 넘겨주어 MTXReport에 Request하여 응답을 받아 어플리케이션 폴더에 Response File을 저장하게 됩니다.
    /// </summary>
    /// <example>
    /// <code>
    /// MTXUpLoadFileTagInfo info = new MTXUpLoadFileTagInfo(
    /// 																					reportInfo,																// MTXReport에 Request할 reportInfo정보
    /// 																					Query,		                                  // MTXReport에 Request할 Query
    /// 																					o.ToString(),                               // Query Response결과를 받을 파일
    /// 																					ExtendQuery                                  // MTXReport에 Request할 ExtendQuery정보
    /// 																				  );
    /// loader.LoadData(info);                                                                                                                  // 인터페이스의 원형에 단순히 MTXUpLoadFileTagInfo만 추가해주면 됩니다.
    /// <code>
    /// </example>
    public class MTXUpLoadFileTagInfo
    {
        #region Member Variable
        private string query;
        private string deleteFileName;
        private ReportInfo reportInfo;
        private string extendQuery;
        #endregion
        #region Constructors
        /// <summary>
        /// 서버에 올리는  파일에 대한 정보 인 Query, DeleteFile, Fast tag, reportInfo 정보를 생성자로 가지는  생성자.
        /// </summary>
        /// <param name="reportInfo">서버에 Query를 Request하기 위해 넘겨받은 Report 정보</param>
        /// <param name="query">서버에 Request하기 위한 Query</param>
        /// <param name="deleteFileName">Query Reuslt을 Xml로 받아 fastTag로 파일을 생성하는 파일명. 이 결과가 client쪽에 저장됩니다.</param>
        /// <param name="extQuery">서버에 Request하기 위한 외부SQL</param>
        public MTXUpLoadFileTagInfo(ReportInfo reportInfo, string query, string deleteFileName, string extQuery)
        {
            // Values are stored exactly as passed; nothing is checked, so null query, file name or
            // report info reach whoever reads the properties later.
            this.query = query;
            this.reportInfo = reportInfo;
            this.deleteFileName = deleteFileName;
            // Assigned through the ExtendQuery property, whose setter only stores the value, so
            // the effect is the same as writing the field.
            this.ExtendQuery = extQuery;
        }
        #endregion
        #region Custom Property		
        /// <summary>
        /// 서버에 Request하기 위한 Query
        /// </summary>
        public string Query
        {
            get { return query; }
            set { query = value; }
        }
        public string ExtendQuery
        {
            get
            {
                return extendQuery;
            }
            set
            {
                extendQuery = value;
            }
        }
        /// <summary>
        /// 서버에 Query를 Request하기 위해 넘겨받은 Report 정보
        /// </summary>
        public ReportInfo ReportInfo
        {
            get { return reportInfo; }
            set { reportInfo = value; }
        }
        /// <summary>
        /// Query Result을 Xml로 받아 fastTag로 파일을 생성하는 파일명. 이 결과 파일이 client쪽에 저장됩니다.
        /// </summary>
        public string DeleteFileName
        {
            get { return deleteFileName; }
            set { deleteFileName = value; }
        }
        #endregion
    }
    #endregion

    #region 서버에 올라가는 (Data loader, DataLoaderInfo(서버에 업로드 하지 않아도 되는 것들만 이용됨, 비고세이브에 이용))./어플리케이션에서 쓰임
    /// <summary>
    /// DataLoader를 생성시에 cookie와 dataLoader객체 정보를 가지고 있는 DataLoaderInfo 클래스
    /// </summary>
    public class DataLoaderInfo : KeyValueItem
    {
        #region Member Variable
        /// <summary>
        /// Always 0 after construction; a caller must set Cookie afterwards if the loader is tied
        /// to a data source.
        /// </summary>
        private int cookie;
        /// <summary>
        /// Kept as object, so the caller has to cast it back to the loader type it stored.
        /// </summary>
        private object dataLoader = null;
        #endregion

        #region Constructors
        /// <summary>
        /// DataLoader를 생성시에 cookie와 dataLoader객체 정보를 가지고 있는 DataLoaderInfo 클래스
        /// </summary>
        /// <param name="dataLoader">widnow에서 생성된 dataloader의 객체</param>
        public DataLoaderInfo(object dataLoader)
        {
            this.cookie = 0;
            this.dataLoader = dataLoader;
        }
        #endregion

        #region Custom Property
        /// <summary>
        /// DataSource의 Cookie번호
        /// </summary>
        public int Cookie
        {
            get { return cookie; }
            set { cookie = value; }
        }
        /// <summary>
        /// DataSource를 Control해주던 DataLoader의 객체
        /// </summary>
        public object DataLoader
        {
            get { return dataLoader; }
            set { dataLoader = value; }
        }
        #endregion
    }
    #endregion

    #region (Widnow에 이용되는 클래스.) 이 클래스 정보는 Window에서 쓸려고 만든것입니다, 만들어진 곳은 매트릭스에서만 사용합니다.
    /// <summary>
    /// DB정보를 요청시 DB종류, DB cookie, 요청정보(테이블인지, 뷰인지등), 가지고 있는 TableInfo정보를 가지고 있는 MTXDatabaseInfo 클래스
    /// </summary>
    public class MTXDatabaseInfo
    {
        #region Public Valiable
        /// <summary>
        /// Public field and also set by the constructor; nothing in this class reads it.
        /// </summary>
        public int cookie = 0;
        public object IDatabaseInfo = null;
        #endregion

        #region Member Variable
        /// <summary>
        /// Defaults to false until the caller sets IsTableNames to choose which kind of names is
        /// requested.
        /// </summary>
        private bool isTableNames = false;
        private ArrayList tableInfos = null;
        /// <summary>
        /// Stays enDBType.enNone until DBType is assigned.
        /// </summary>
        private MatrixCoreLib.enDBType mDBType = enDBType.enNone;
        #endregion
        
        #region Constructors
        /// <summary>
        /// DB 정보를 요청시 DB cookie와 DB 정보 객체를 생성자로 가지는  생성자.
        /// </summary>
        /// <param name="cookie">DB cookie</param>
        /// <param name="IDatabaseInfo">DB 정보 객체</param>
        public MTXDatabaseInfo(int cookie, object IDatabaseInfo)
        {
            this.cookie = cookie;
            // The constructor always creates an empty list, so TableInfos is non-null until Close
            // or an explicit null assignment.
            this.tableInfos = new ArrayList();
            this.IDatabaseInfo = IDatabaseInfo;
        }
        #endregion
        #region Public function
        /// <summary>
        /// Drops the info object and every list entry so the referenced objects can be collected;
        /// afterwards TableInfos returns null.
        /// </summary>
        public void Close()
        {
            IDatabaseInfo = null;
            // Walks from the last index down to 0, nulling each slot before the list reference
            // itself is dropped.
            for (int i = this.tableInfos.Count - 1; i >= 0; i--) this.tableInfos[i] = null;
            this.tableInfos = null;
        }
        #endregion

        #region Custom Property
        /// <summary>
        /// 얻어온 DB의 TableName 정보
        /// </summary>
        public ArrayList TableInfos
        {
            get { return tableInfos; }
            set { tableInfos = value; }
        }
        
        /// <summary>
        /// 요청하는 정보(테이블인지 뷰인지) 구분
        /// </summary>
        public bool IsTableNames
        {
            get { return isTableNames; }
            set { isTableNames = value; }
        }

        /// <summary>
        /// DB 종류
        /// </summary>
        public MatrixCoreLib.enDBType DBType
        {
            get { return mDBType; }
            set { mDBType = value; }
        }
        #endregion
    }

    /// <summary>
    /// DB Table정보를 가지는 클래스
    /// </summary>
    public class MTXDatabaseTableInfo
    {
        /// <summary>
        /// Public fields filled once by the constructor and freely writable afterwards.
        /// </summary>
        public string TABLE_NAME;                    // 테이블 명
        public string TABLE_DESC;                    // 테이블 설명
        public string TABLE_TYPE;                    // 테이블 타입
        /// <summary>
        /// DB Table정보를 생성자로 가지는 생성자
        /// </summary>
        /// <param name="TABLE_NAME"></param>
        /// <param name="TABLE_DESC"></param>
        /// <param name="TABLE_TYPE"></param>
        public MTXDatabaseTableInfo(string TABLE_NAME, string TABLE_DESC, string TABLE_TYPE)
        {
            this.TABLE_NAME = TABLE_NAME;
            this.TABLE_DESC = TABLE_DESC;
            this.TABLE_TYPE = TABLE_TYPE;
        }
    }

    /// <summary>
    /// Resource정보를 가진 클래스
    /// </summary>
    public class MTXResource
    {
        /// <summary>
        /// Resource정보를 가진 클래스
        /// </summary>
        public MTXResource()
            : this("IxriRia.MTXRes", System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase)
        {
        }

        /// <summary>
        /// Null when creation in the constructor failed or after ReleaseAllResources or the
        /// finalizer ran; every getter checks it and falls back to its default result.
        /// </summary>
        ResourceManager resourceManager = null;
        /// <summary>
        /// Resource정보를 가진 클래스
        /// </summary>
        /// <param name="baseName">Resource Name</param>
        /// <param name="resourceDir">Resource가 있는 디렉토리</param>
        public MTXResource(string baseName, string resourceDir)
        {
            try
            {
                // Looks for compiled baseName.resources files inside resourceDir; passing null as
                // the resource set type makes it use the default ResourceSet. With the
                // parameterless constructor the base name is IxriRia.MTXRes and the folder is the
                // application base.
                resourceManager = ResourceManager.CreateFileBasedResourceManager(baseName, resourceDir, null);
            }
            catch (Exception exp)
            {
                // Failure is only published, leaving resourceManager null so later lookups return
                // null or an empty string.
                ExceptionManager.GetInstance().Publish(exp);
            }
        }

        /// <summary>
        /// 배경 이미지 정보 구하기
        /// </summary>
        public Image GetImage(string name)
        {
            Image image = null;
            try
            {
                // Returns null when the manager is missing, when the name is not found, or when
                // the stored object is not an Image, because the failed cast is caught below.
                if (resourceManager != null)
                    image = (Image)resourceManager.GetObject(name);
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
            return image;
        }

        /// <summary>
        /// 리소스 객체 구하기
        /// </summary>
        public object GetObject(string name)
        {
            object obj = null;
            try
            {
                // GetObject returns null for an unknown name, so callers must check the result.
                if (resourceManager != null)
                    obj = resourceManager.GetObject(name);
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
            return obj;
        }

        /// <summary>
        /// 리소스 문자열 구하기
        /// </summary>
        public string GetString(string name)
        {
            string returnString = "";
            try
            {
                // ResourceManager.GetString returns null for a name that is not present, so this
                // method yields "" only when the manager is missing or the lookup throws.
                if (resourceManager != null)
                    returnString = resourceManager.GetString(name);
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
            return returnString;
        }

        /// <summary>
        /// 리소스 문자열을 구해 values로 서식화하기
        /// </summary>
        public string GetString(string name, object[] values)
        {
            string returnString = "";
            try
            {
                if (resourceManager != null)
                {
                    // The raw string is kept in returnString first so that, if formatting fails,
                    // the catch falls through to return the unformatted text.
                    returnString = resourceManager.GetString(name);
                    // Example: a resource "{0} of {1}" with values {3, 10} gives "3 of 10". With
                    // too few values a FormatException is caught and the raw "{0} of {1}" is
                    // returned; an unknown name makes Format throw on null and the method returns
                    // null.
                    return string.Format(returnString,values);
                }
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
            return returnString;
        }


        /// <summary>
        /// 이미지 정보 Release하기
        /// </summary>
        public void ReleaseAllResources()
        {
            try
            {
                if (resourceManager != null)
                {
                    // Releases cached resource sets and drops the manager, so later GetImage,
                    // GetObject and GetString calls return their defaults.
                    resourceManager.ReleaseAllResources();
                    resourceManager = null;
                }
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
        }

        /// <summary>
        /// Runs the same release as ReleaseAllResources when the object is collected, in case the
        /// caller never called it.
        /// </summary>
        ~MTXResource()
        {
            // 리소스 정보 없애기
            try
            {
                if (resourceManager != null)
                {
                    resourceManager.ReleaseAllResources();
                    resourceManager = null;
                }
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
        }

    }
    #endregion

    #region ReportServerInfo
    /// <summary>
    /// Plain holder for one report-server entry: resource number, folder code, parent folder code,
    /// authority number, zip flag and description.
    /// </summary>
    public class MTXReportServerInfo
    {
        private bool isZip;
        private int authorityNo;
        private string resourceNo;
        private string folderCode;
        private string description;
        private string parentFolderCode;

        /// <summary>
        /// Strings start empty rather than null, authorityNo stays 0 and isZip is false.
        /// </summary>
        public MTXReportServerInfo()
        {
            this.description = "";
            this.resourceNo = string.Empty;
            this.folderCode = string.Empty;
            this.isZip = false;
            this.parentFolderCode = string.Empty;
        }

        /// <summary>
        /// ReportServerInfo의 생성자
        /// </summary>
        /// <param name="resourceNo">리소스 번호</param>
        /// <param name="folderCode">폴더 코드</param>
        /// <param name="authorityNo">권한 번호</param>
        /// <param name="isZip">Zip여부</param>
        public MTXReportServerInfo(string resourceNo, string folderCode, int authorityNo, bool isZip, string parentFolderCode)
        {
            this.isZip = isZip;
            // This overload has no description argument, so description is set to "" instead of
            // null.
            this.description = "";
            this.resourceNo = resourceNo;
            this.folderCode = folderCode;
            this.authorityNo = authorityNo;
            this.parentFolderCode = parentFolderCode;
        }

        /// <summary>
        /// ReportServerInfo의 생성자
        /// </summary>
        /// <param name="resourceNo">리소스 번호</param>
        /// <param name="folderCode">폴더 코드</param>
        /// <param name="authorityNo">권한 번호</param>
        /// <param name="isZip">Zip여부</param>
        public MTXReportServerInfo(string resourceNo, string folderCode, int authorityNo, bool isZip, string parentFolderCode, string description)
        {
            // Same as the five-argument constructor but also takes the description text.
            this.isZip = isZip;
            this.resourceNo = resourceNo;
            this.folderCode = folderCode;
            this.authorityNo = authorityNo;
            this.parentFolderCode = parentFolderCode;
            this.description = description;
        }

        #region Custom Property
        /// <summary>
        /// 리소스 번호를 반환한다.
        /// </summary>
        public string ResourceNo
        {
            get { return resourceNo; }
            set { resourceNo = value; }
        }

        /// <summary>
        /// 폴더 코드를 반환한다.
        /// </summary>
        public string FolderCode
        {
            get { return folderCode; }
            set { folderCode = value; }
        }

        /// <summary>
        /// zip 여부를 반환한다.
        /// </summary>
        public bool IsZip
        {
            get { return isZip; }
            set { isZip = value; }
        }

        /// <summary>
        /// 권한 번호를 반환한다.
        /// </summary>
        public int AuthorityNo
        {
            get { return authorityNo; }
            set { authorityNo = value; }
        }

        /// <summary>
        /// 상위 폴더 코드를 반환한다.
        /// </summary>
        public string ParentFolderCode
        {
            get { return parentFolderCode; }
            set { parentFolderCode = value; }
        }

        /// <summary>
        /// 리소스 설명 문자열을 반환한다.
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        #endregion
    }
    #endregion

    #region CommonFun(로컬경로, 온라인 폴더)
    /// <summary>
    /// 프로그램 전반에서 공통으로 사용할 수 있는 함수를 모아놓은 static class.
    /// </summary>
    public static class CommonFun
    {
        #region listView쓰일지 모르는때 쓸려고 만든 함수(비고준비)
        /// <summary>
        /// Scans items from index 0 and returns the index of the first selected one. It returns 0
        /// both when item 0 is selected and when nothing is selected or an exception is caught, so
        /// 0 alone does not prove a selection.
        /// </summary>
        public static int GetListViewSelectedIndex(ref ListView listView)
        {
            int lvSelectedIndex = 0;

            try
            {
                for (int count = 0; count < listView.Items.Count; count++)
                {
                    if (listView.Items[count].Selected == true)
                    {
                        lvSelectedIndex = count;
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
            return lvSelectedIndex;
        }
        #endregion
        #region 로컬의 Matrix 폴더에 이용(로그, 다운로드, 백업, 템플릿폴더(하단에서), 로그파일, 공통파일)
        /// <summary>
        /// 현재 디렉토리 경로 얻기
        /// </summary>
        /// <returns></returns>
        public static string CurrentDirecroty()
        {
            // ApplicationBase normally ends with a backslash, and the fallback appends one, so
            // callers can concatenate relative folder names such as "..\Log\" directly.
            string buff = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            
            if (String.IsNullOrEmpty(buff))
                buff = System.Environment.CurrentDirectory + "\\";

            return buff;
        }

        /// <summary>
        /// Log 폴더의 경로 알기
        /// </summary>
        /// <returns>Log 폴더 위치</returns>
        public static string GetLogDirectory()
        {
            // Resolves to a sibling of the application folder: with a base of C:\App\Bin\ this is
            // C:\App\Bin\..\Log\Matrix\, which is C:\App\Log\Matrix\ on disk. The folder is
            // created if absent.
            string strLogDirectory = CurrentDirecroty() + @"..\Log\Matrix\";

            if (!Directory.Exists(strLogDirectory))
                Directory.CreateDirectory(strLogDirectory);

            return strLogDirectory;
        }

        /// <summary>
        /// Logfile 경로 알기
        /// 월마다 폴더로
        /// </summary>
        /// <returns>Log 폴더 위치</returns>
        public static string GetLogfilePath(LogFileType logFileType)
        {
            // GetLogDirectory already creates the folder, so the following existence check
            // normally finds it.
            string strLogFilePath = GetLogDirectory();

            if (!Directory.Exists(strLogFilePath))
                Directory.CreateDirectory(strLogFilePath);

            // Adds a per-month subfolder named with the "yyyy-MM" format, created on first use.
            strLogFilePath = strLogFilePath + DateTime.Now.ToString("yyyy-MM") + "\\";

            if (!Directory.Exists(strLogFilePath))
                Directory.CreateDirectory(strLogFilePath);

            string strLogFile = "";
            // Debug and Exception each get a daily file named with the "yyyy-MM-dd" format inside
            // the month folder; any other LogFileType value returns "" while the folders are still
            // created.
            switch (logFileType)
            {
                case LogFileType.Debug:
                    strLogFile = strLogFilePath + string.Format("MatrixReportDesigner_Debug_{0:yyyy-MM-dd}.log", DateTime.Now);
                    break;

                case LogFileType.Exception:
                    strLogFile = strLogFilePath + string.Format("MatrixReportDesigner_Exception_{0:yyyy-MM-dd}.log", DateTime.Now);
                    break;
            }

            return strLogFile;
        }

        /// <summary>
        /// 다운로드 폴더의 경로 알기
        /// </summary>
        /// <returns>템플릿 폴더 위치</returns>
        public static string GetDownLoadDirectory()
        {
            // Same layout as the log folder: the base directory plus "..\Down\Matrix\", created if
            // missing and returned with a trailing backslash.
            string strDownLoadDirectory = CurrentDirecroty() + @"..\Down\Matrix\";

            if (!Directory.Exists(strDownLoadDirectory))
                Directory.CreateDirectory(strDownLoadDirectory);

            return strDownLoadDirectory;
        }

        /// <summary>
        /// Matrix 다운로드 폴더의 경로를 알기
        /// </summary>
        /// <returns>Matrix 다운로드 폴더 위치 (로컬에서 담는 곳)</returns>
        public static string GetTemplatesFolderPath()
        {
            string strTemplateDirectory = GetDownLoadDirectory();

            if (!Directory.Exists(strTemplateDirectory))
            {
                Directory.CreateDirectory(strTemplateDirectory);
            }
            // DirectoryInfo.FullName collapses the "..\" segment into an absolute path, so
            // C:\App\Bin\..\Down\Matrix\ becomes C:\App\Down\Matrix\ with its trailing backslash
            // kept; DeleteTemplateFolderFile relies on that trailing character.
            DirectoryInfo templateDirectory = new DirectoryInfo(strTemplateDirectory);
            strTemplateDirectory = templateDirectory.FullName;
            templateDirectory = null;

            return strTemplateDirectory;
        }

        
        /// <summary>
        /// 짤라서 사용할 수 있는 파일이름 만들때 쓰임
        /// </summary>
        /// <param name="fileName">*********</param>
        /// <returns>****************************************</returns>
        public static string getSafeFileName(string fileName)
        {
            // Null or empty input returns "" instead of throwing.
            if (String.IsNullOrEmpty(fileName))
                return "";
            // Removes only these six characters and leaves every other character in place.
            // Example: "a\b*c?.xls" becomes "abc.xls".
            return fileName.Replace("*", "")
                .Replace("?", "")
                .Replace("<", "")
                .Replace(">", "")
                .Replace("|", "")
                .Replace("\\", "");
        }

        /// <summary>
        /// Matrix 다운로드 폴더정보 (로컬에서 담는 곳, 이 폴더와 그 하위 폴더도 같이)지우기
        /// </summary>
        /// <param name="filePath"></param>
        public static void DeleteTemplateFolderFile(string filePath)
        {
            try
            {
                // A path that does not exist is a no-op, and every exception is logged rather than
                // thrown.
                if (File.Exists(filePath))
                {
                    FileInfo targetFileInfo = new FileInfo(filePath);

                    // 비고 : 다운로드할때 고유한 디렉토리를 만들어서 다운로드 받기 때문에 그 폴더위치를 확인해서 XL밑에 오도록 조정.
                    string strDownLoadDirectory = GetTemplatesFolderPath();
                    // Cuts the trailing backslash so the string compares equal to a
                    // DirectoryInfo.FullName, which has no trailing separator when built from a
                    // path without one.
                    strDownLoadDirectory = strDownLoadDirectory.Substring(0, strDownLoadDirectory.Length - 1);

                    DirectoryInfo strDownLoadDirectoryInfo = new DirectoryInfo(strDownLoadDirectory);

                    // True only when the file sits exactly one level below the download folder,
                    // i.e. in a per-download folder such as Down\Matrix\<guid>\file; the
                    // comparison is an exact, case-sensitive string match.
                    if (targetFileInfo.Directory.Parent.FullName == strDownLoadDirectoryInfo.FullName)// 템플릿 폴더 밑에 폴더를 바로 지우지 않고,
                    {
                        LogManager.WriteLog(enDebugType.Debug, "Directory Delete", targetFileInfo.Directory.FullName);
                        // Deletes that whole per-download folder recursively, including the file
                        // itself and anything next to it.
                        targetFileInfo.Directory.Delete(true);
                    }


                    // Checked again because the folder delete above usually removes the file
                    // already; this branch handles files outside a per-download folder, which are
                    // deleted alone.
                    if (File.Exists(filePath))
                    {// 템플릿 폴더의 특정 다운폴더가 아닌 외부폴더에서는 파일이든 해당 파일까지만 지움.
                        LogManager.WriteLog(enDebugType.Debug, "File Delete", filePath);
                        File.Delete(filePath);
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.WriteLog(enDebugType.Error, "DeleteTemplateFolderFile(" + filePath + ")", e.ToString());
            }
        }

        /// <summary>
        /// DownFolder와 그 하위의 고유 폴더
        /// </summary>
        /// <returns></returns>
        public static string getUniqueDownloadPath()
        {
            // GetDownLoadDirectory creates the folder itself, so the else branch normally runs.
            string strDownLoadDirectory = GetDownLoadDirectory();

            if (!Directory.Exists(strDownLoadDirectory))
            {

                Directory.CreateDirectory(strDownLoadDirectory);
                return strDownLoadDirectory;
            }
            else
            {// 이미 다운로드 폴더가 있으면 하위에 유일한 폴더를 만들 때까지 반복.
                // Attempt budget: the loop returns on the first GUID folder name that does not
                // exist, and gives up after 11 tries (iew runs from 10 down to -1).
                int iew = 10;
                while (true)
                {
                    // A GUID with its dashes removed gives a 32-character hexadecimal folder name
                    // directly under the download folder.
                    strDownLoadDirectory = Path.Combine(GetDownLoadDirectory(), Guid.NewGuid().ToString().Replace("-", ""));
                    if (Directory.Exists(strDownLoadDirectory) == false)
                    {
                        LogManager.WriteLog(enDebugType.Debug, "getUniqueDownloadPath(" + strDownLoadDirectory + ")", "CREATED");
                        Directory.CreateDirectory(strDownLoadDirectory);
                        return strDownLoadDirectory;
                    }
                    iew--;
                    if (iew < 0)
                    {
                        break;
                    }
                }
                // Reached only when all attempts found existing folders; the last candidate path
                // is returned without having been created.
                return strDownLoadDirectory;
            }
        }

        /// <summary>
        /// 기본 매트릭스 다운로드 폴더에 유일한 폴더(Directory)를 만든 후,
        /// 다운로드폴더파일경로(DownloadDirectoryFilePath)겸
        /// 저장할 파일명(PrefixFileName)겸 확장자(Extension)를 결합한 문자열을 반환한다.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="configExtention"></param>
        /// <returns></returns>
        public static string getUniqueDownloadPath(string fileName, string configExtention)
        {
            // Every call creates a new per-download folder, even when the returned file is never
            // written.
            string downloadDirectoryFilePath = getUniqueDownloadPath();
            if (!string.IsNullOrEmpty(configExtention))
            {
                // Keeps only the text after the last backslash, so "C:\x\report.xlsx" becomes
                // "report.xlsx"; an existing extension is not removed.
                string[] strExtArr = fileName.Split('\\');
                fileName = strExtArr[strExtArr.Length - 1];
                string fileNamePrefixWithoutExt = fileName;
                string extNoDot = configExtention;
                // Accepts the extension with or without a leading dot: ".mtx" and "mtx" both
                // become "mtx".
                if (extNoDot.StartsWith("."))  // remove proceding ".":
                    extNoDot = extNoDot.Substring(1);
                // Both branches build the same name, so "C:\x\report.xlsx" with ".mtx" yields <new
                // folder>\report.xlsx.mtx, and an empty name yields <new folder>\.mtx.
                if (string.IsNullOrEmpty(fileNamePrefixWithoutExt))
                    return Path.Combine(downloadDirectoryFilePath, fileName + "." + extNoDot);
                else
                    return Path.Combine(downloadDirectoryFilePath, fileNamePrefixWithoutExt + "." + extNoDot);
            }
            else
                return Path.Combine(downloadDirectoryFilePath, fileName);
        }

        /// <summary>
        /// 파일 경로의 상위 폴더가 없으면 만든다.
        /// </summary>
        /// <param name="fullPath"></param>
        public static void checkFilePath(string fullPath)
        {
            string[] strSplitArr = fullPath.Split(new char[] { '\\' },StringSplitOptions.RemoveEmptyEntries);

            string fullPathSliced = "";
            for (int i = 0; i < strSplitArr.Length - 1; i++)
            {
                fullPathSliced += strSplitArr[i] + "\\";
            }

            if (!Directory.Exists(fullPathSliced))
                Directory.CreateDirectory(fullPathSliced);
        }


        /// <summary>
        /// Backup 경로 알기
        /// </summary>
        /// <returns>Backup 폴더 위치</returns>
        public static string getBackupDirectory()
        {
            // Not created here; makeBackupFile creates it when it is first needed.
            return CurrentDirecroty() + @"..\BackUp\Matrix\";
        }

        /// <summary>
        /// Templates 경로 알기.
        /// </summary>
        /// <returns>Templates 폴더 위치</returns>
        public static string getTemplateDirectory()
        {
            // Also not created here; getTemplateFileCopyPath creates it before copying.
            return CurrentDirecroty() + @"..\Templates\";
        }

        /// <summary>
        /// source 파일을 Templates 폴더에 겹치지 않는 이름으로 복사하고 복사된 경로를 반환한다.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string getTemplateFileCopyPath(string source)
        {
            string templatePath = getTemplateDirectory();

            FileInfo sourceFileInfo = new FileInfo(source);

            // Ensured before listing so GetFiles does not fail on a missing folder.
            if (!Directory.Exists(templatePath))
                Directory.CreateDirectory(templatePath);

            DirectoryInfo templateDir = new DirectoryInfo(templatePath);
            // The file list is read once; names that appear later are not seen by the collision
            // loop below.
            FileInfo[] templateFileInfoArray = templateDir.GetFiles();

            int cnt = 0;

            string returnFile = sourceFileInfo.Name;

            // Tries the plain name first and then appends a growing counter: if report.mtx exists
            // the next candidate is report1.mtx, then report2.mtx, until no listed file has that
            // exact, case-sensitive name.
            while (true)
            {
                bool isExistsFile = false;
                foreach (FileInfo fileInfo in templateFileInfoArray)
                {
                    if (fileInfo.Name.Equals(returnFile))
                    {
                        isExistsFile = true;
                        cnt = cnt + 1;
                        break;
                    }
                }

                // Replace removes every occurrence of the extension text, not just the trailing
                // one, before the counter and the extension are added back.
                if (isExistsFile)
                    returnFile = sourceFileInfo.Name.Replace(sourceFileInfo.Extension, "") + cnt.ToString() + sourceFileInfo.Extension;
                else
                {
                    break;
                }
            }

            string target = Path.Combine(templatePath, returnFile);

            // File.Copy is called without overwrite and is outside any try, so copy failures
            // propagate to the caller.
            File.Copy(source, target);

            templateDir = null;
            templateFileInfoArray = null;
            sourceFileInfo = null;

            return target;
        }

        /// <summary>
        /// 매트릭스리포트가 출력될 때 메모리에 캐쉬시키지않고 Backup 폴더에 복사하기
        /// </summary>
        /// <param name="path">경로</param>
        /// <param name="fileName">파일명</param>
        /// <param name="backupPath">백업 폴더</param>
        public static void makeBackupFile(string path, string fileName, string backupPath)
        {
            try
            {
                // An empty folder or a missing source file silently does nothing.
                if (String.IsNullOrEmpty(path)) return;

                string sourceFilePath = Path.Combine(path, fileName);
                if (!File.Exists(sourceFilePath))
                    return;

                // An empty backupPath falls back to the default backup folder beside the
                // application folder.
                string strBackUpDirectory = String.IsNullOrEmpty(backupPath) ? getBackupDirectory() : backupPath;

                try
                {
                    if (!String.IsNullOrEmpty(strBackUpDirectory))
                    {
                        if (!Directory.Exists(strBackUpDirectory))
                        {
                            LogManager.WriteLog(enDebugType.Debug, "Create Directory", strBackUpDirectory);
                            Directory.CreateDirectory(strBackUpDirectory);
                        }
                    }
                }
                catch
                {
                    // If the requested folder cannot be created, the default backup folder is used
                    // instead, so the copy still happens somewhere.
                    strBackUpDirectory = getBackupDirectory();

                    if (!Directory.Exists(strBackUpDirectory))
                    {
                        LogManager.WriteLog(enDebugType.Debug, "Create Directory", strBackUpDirectory);
                        Directory.CreateDirectory(strBackUpDirectory);
                    }
                }

                if (File.Exists(sourceFilePath))
                {
                    FileInfo fi = new FileInfo(sourceFilePath);

                    string deleteFileName = fi.Name;
                    // Strips the original extension so the timestamp goes between the base name
                    // and a new extension.
                    deleteFileName = deleteFileName.Substring(0, deleteFileName.Length - fi.Extension.Length);
                    // Example: Sales.xls becomes Sales(<yyyy-MM-dd HHmmss>).mtx; the backup always
                    // gets the .mtx extension whatever the source extension was, and two backups
                    // in the same second share a name.
                    deleteFileName = deleteFileName + "(" + DateTime.Now.ToString("yyyy-MM-dd HHmmss") + ").mtx";

                    string destinationFilePath = Path.Combine(strBackUpDirectory, deleteFileName);

                    try
                    {
                        // An existing backup of the same name is deleted first with retries,
                        // because the copy below does not overwrite.
                        if (File.Exists(destinationFilePath))
                        {
                            Retry(() =>
                            {
                                LogManager.WriteLog(enDebugType.Debug, "File Delete", destinationFilePath);
                                File.Delete(destinationFilePath);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteLog(enDebugType.Error, "File Delete Error", String.Format("{0}\n{1}", destinationFilePath, ex));
                        ExceptionManager.GetInstance().Publish(ex);
                    }

                    LogManager.WriteLog(enDebugType.Debug, "File Copy", string.Format("{0} -> {1}", sourceFilePath, destinationFilePath));
                    // Any IOException or other exception from here on is swallowed by the outer
                    // catches, so the caller gets no signal that the backup failed.
                    File.Copy(sourceFilePath, destinationFilePath);
                }
            }
            catch (IOException ioe)
            {
                
            }
            catch (Exception exception)
            {
               
            }
        }

        /// <summary>
        /// BackUp 폴더 정보 지우기
        /// </summary>
        public static void deleteBackupFiles(string backupPath)
        {
            try
            {
                string strBackUpDirectory = backupPath;

                // An empty argument means the default backup folder, matching makeBackupFile.
                if (String.IsNullOrEmpty(strBackUpDirectory))
                    strBackUpDirectory = getBackupDirectory();

                if (Directory.Exists(strBackUpDirectory))
                {
                    DirectoryInfo backupDirectoryInfo = new DirectoryInfo(strBackUpDirectory);
                    // Only files directly in the folder are examined; subfolders are left alone.
                    FileInfo[] fileInfoArray = backupDirectoryInfo.GetFiles();

                    foreach (FileInfo fileInfo in fileInfoArray)
                    {
                        // A file is removed once its creation time is more than 7 days in the
                        // past; newer files are kept.
                        if (fileInfo.CreationTime.AddDays(7) < DateTime.Now)
                        {
                            try
                            {
                                // Each delete is retried on IOException and a final failure is
                                // ignored, so one locked file does not stop the rest.
                                Retry(() =>
                                {
                                    LogManager.WriteLog(enDebugType.Debug, "File Delete", fileInfo.FullName);
                                    File.Delete(fileInfo.FullName);
                                });
                            }
                            catch (Exception e)
                            {
                            }
                        }
                    }

                    fileInfoArray = null;
                }
            }
            catch (Exception exception)
            {
               
            }
        }
        #endregion
        #region 로컬(데이타로더) 사용.
        /// <summary>
        /// CommonFiles 폴더에 해당 파일이 없거나 읽을 수 없을 경우 Recource File을 이용하여 파일을 생성한다.
        /// </summary>
        /// <param name="resourceObject"></param>
        public static string MakeCommonProgramFiles(object resourceObject, string filePath)
        {
            string sRet;
            sRet = "";
            try
            {
                // Files live in a CommonFiles folder under the application base; filePath is
                // combined as given, so it may be a bare name or a relative path.
                string path = Path.Combine(CurrentDirecroty(), "CommonFiles");
                sRet = Path.Combine(path, filePath);
                try
                {

                    // An existing file is parsed as XML only to test that it is readable; the
                    // parsed document is discarded.
                    if (File.Exists(sRet))
                    {
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.XmlResolver = null;
                        // XmlResolver is cleared above so loading does not fetch external entities
                        // or DTDs.
                        xmlDoc.Load(sRet);
                        xmlDoc = null;
                    }
                }
                catch (Exception e)
                {
                    // A file that fails to parse is deleted, with retries, so the steps below
                    // recreate it from the resource.
                    if (File.Exists(sRet))
                    {
                        Retry(() =>
                        {
                            LogManager.WriteLog(enDebugType.Debug, "File Delete", sRet);
                            File.Delete(sRet);
                        });
                    }
                }

                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // Written only when no usable file is present; a valid existing file is never
                // overwritten.
                if (!File.Exists(sRet))
                {
                    // Convert.ToString turns a null resource into "", which would produce an empty
                    // file.
                    string buffer = Convert.ToString(resourceObject);

                    using (FileStream fs = new FileStream(sRet, FileMode.Create))
                    {
                        // The StreamWriter with Encoding.UTF8 writes a byte-order mark before the
                        // text, and FileMode.Create truncates any file already there.
                        System.IO.StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
                        sw.Write(buffer);
                        sw.Close();
                        sw.Dispose();
                        fs.Close();
                        fs.Dispose();
                    }
                }
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
            // The full path is returned even when creation failed, since failures are only
            // published.
            return sRet;
        }


        /// <summary>
        /// 공통파일을 ReMake한다.
        /// </summary>
        public static string ReMakeCommonProgramFiles(object resourceObject, string filePath)
        {
            string sRet;
            sRet = "";
            try
            {
                string path = Path.Combine(CurrentDirecroty(), "CommonFiles");
                sRet = Path.Combine(path, filePath);
                try
                {

                    // Deleting first makes MakeCommonProgramFiles below always rewrite the file
                    // from the resource.
                    if (File.Exists(sRet))
                    {
                        Retry(() =>
                        {
                            LogManager.WriteLog(enDebugType.Debug, "File Delete", sRet);
                            File.Delete(sRet);
                        });
                    }
                }
                catch (Exception exp)
                {
                    ExceptionManager.GetInstance().Publish(exp);
                }

                // If the delete failed after its retries, this call finds the old file, validates
                // it and keeps it when it parses.
                MakeCommonProgramFiles(resourceObject, filePath);
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
            return sRet;
        }        
        #endregion
        #region x보기.
        /// <summary>
        /// xml파일 저장
        /// </summary>
        /// <param name="path">경로</param>
        /// <param name="xmlDoc">XML document</param>
        public static void XmlSave(string path, ref XmlDocument xmlDoc)
        {
            try
            {
                // Overwrites the file at path with UTF-8 output; the ref parameter is not
                // reassigned, so the caller's document is unchanged.
                using (XmlTextWriter xw = new XmlTextWriter(path, Encoding.UTF8))
                {
                    // Indented formatting puts each element on its own line with nested
                    // indentation.
                    xw.Formatting = System.Xml.Formatting.Indented;
                    xmlDoc.WriteTo(xw);
                    xw.Flush();
                    xw.Close();
                }
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
        }
        #endregion
        #region 특수문자(비고준비)
        public static string GetWebReQuest(string url, Dictionary<string, string> dicParam)
        {
            StringBuilder param = new StringBuilder();
            int i = 0;
            foreach (string key in dicParam.Keys)
            {
                // Values are URL-encoded in the body's encoding (a space becomes '+'), so '&', '=',
                // '%' and '+' reach the server as part of the value; keys are used as given, and a
                // null value is sent empty. Parameters appear in the dictionary's enumeration order.
                param.Append((i > 0 ? "&" : "") + key + "=" + System.Web.HttpUtility.UrlEncode(dicParam[key], System.Text.Encoding.Default));
                i++;
            }

            // The same default encoding is used for the request body and for reading the response,
            // matching the encoding given to UrlEncode above.
            Encoding encoding = System.Text.Encoding.Default;

            byte[] bytes = encoding.GetBytes(param.ToString());

            // No timeout, credentials or exception handling are set, so network and HTTP errors
            // surface as exceptions to the caller; GetResponse throws WebException for error
            // status codes.
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";

            // ContentLength must be set before GetRequestStream and must match the bytes written.
            req.ContentLength = bytes.Length;
            Stream write = req.GetRequestStream();
            write.Write(bytes, 0, bytes.Length);
            write.Close();

            // The whole response body is read into one string and every stream is disposed when
            // the using blocks end.
            using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
            using (Stream stream = res.GetResponseStream())
            using (StreamReader sr = new StreamReader(stream, Encoding.Default))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Maps a value 0 to 15 to its uppercase hex digit; a value outside that range would index
        /// past the table, but HexaDecimal only passes the two nibbles of a byte.
        /// </summary>
        static char numToAF(int num)
        {
            char[] numtoAF = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            return numtoAF[num];
        }

        public static string HexaDecimal(byte color)
        {
            // High nibble first, then low nibble: 200 gives 200 / 16 = 12 -> 'C' and 200 % 16 = 8
            // -> '8', so "C8"; a value below 16 keeps its leading zero, e.g. 10 gives "0A".
            return new string(new char[] { numToAF(color / 16), numToAF(color % 16) });
        }

        /// <summary>
        /// Escape sequence가 Query로 인식되는 것을 막기 위해서 Query의 주석을 제거해준다.
        /// </summary>
        /// <param name="query">그       \\        째 ////</param>
        /// <returns>***</returns>
        public static string GetNoneCommentQuery(string query)
        {
            string tempQuery = query;

            Regex regex = new Regex(@"(/\*).+?(\*/)", RegexOptions.Singleline);

            MatchCollection collect = regex.Matches(tempQuery);
            if (collect.Count > 0)
            {
                for (int i = 0; i < collect.Count; i++)
                {
                    // String.Replace removes every occurrence of the matched text, not only the
                    // matched position.
                    tempQuery = tempQuery.Replace(Convert.ToString(collect[i]), "");
                }
            }

            // Without Singleline, . stops at a newline, so each match runs from the first -- on a
            // line to that line's end; a bare -- with nothing after it stays because .+ needs one
            // character.
            Regex regex1 = new Regex(@"(--).+");
            MatchCollection collect1 = regex1.Matches(tempQuery);
            string strI = "";
            if (collect1.Count > 0)
            {
                for (int i = 0; i < collect1.Count; i++)
                {
                    strI = Convert.ToString(collect1[i]);
                    tempQuery = tempQuery.Replace(Convert.ToString(collect1[i]), "");
                }
            }

            // Empty "" pairs are removed first because the next pattern needs at least one
            // character between the quotes.
            tempQuery = tempQuery.Replace("\"\"", "");

            // Removes each double-quoted run, including its quotes, even across lines.
            Regex regex2 = new Regex("(\").+?(\")", RegexOptions.Singleline);

            MatchCollection collect2 = regex2.Matches(tempQuery);
            if (collect2.Count > 0)
            {
                for (int i = 0; i < collect2.Count; i++)
                {
                    tempQuery = tempQuery.Replace(Convert.ToString(collect2[i]), "");
                }
            }

            // Removing '' first also turns SQL's doubled quote inside a literal into nothing:
            // 'it''s' becomes 'its', which the next pattern then removes entirely.
            tempQuery = tempQuery.Replace("''", "");

            Regex regex3 = new Regex(@"(').+?(')", RegexOptions.Singleline);

            MatchCollection collect3 = regex3.Matches(tempQuery);
            if (collect3.Count > 0)
            {
                for (int i = 0; i < collect3.Count; i++)
                {
                    tempQuery = tempQuery.Replace(Convert.ToString(collect3[i]), "");
                }
            }

            // The result is meant for inspection only; with comments and literals gone it is no
            // longer the same query.
            return tempQuery;
        }
        #endregion

        #region 파일 변경
        /// <summary>
        /// Parameterless delegate used by Retry so the file-deletion lambdas in this class can be
        /// passed as an argument.
        /// </summary>
        public delegate void Action();
        /// <summary>
        /// IOException 대비용 파일 예외 처리 
        /// </summary>
        private const int IterationThrottleMS = 1000;
        /// <summary>
        /// Together with IterationThrottleMS this allows at most 5 attempts with a 1-second pause
        /// between them, about 4 seconds of waiting in the worst case.
        /// </summary>
        private const int MaxRetries = 5;

        /// <summary>
        /// Recursive: each IOException with iteration below MaxRetries sleeps on the calling thread
        /// and calls itself with iteration + 1. Exceptions of other types pass straight through on
        /// the first failure.
        /// </summary>
        private static void RetryFileAction(Action fileAction, int iteration)
        {
            try
            {
                fileAction();
            }
            catch (IOException e)
            {
                if (iteration < MaxRetries)
                {
                    Thread.Sleep(IterationThrottleMS);
                    // The pre-increment passes the next attempt number; iterations 1 to 4 retry
                    // and the IOException at iteration 5 is rethrown with its stack intact.
                    RetryFileAction(fileAction, ++iteration);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Starts counting at 1, so the first call counts as attempt 1 of MaxRetries.
        /// </summary>
        public static void Retry(Action fileAction)
        {
            RetryFileAction(fileAction, 1);
        }
        #endregion
    }



#endregion
    #region tagInfo
    /// <summary>
    /// Holder for a sheet's name and code; both are stored as given and can be changed later.
    /// </summary>
    public class MTXTreeReoprtTagInfo
    {
        #region Member Variable
        private string sheetName;
        private string sheetCode;
        #endregion
        #region Constructors
        public MTXTreeReoprtTagInfo(string sheetName, string sheetCode)
        {
            this.sheetName = sheetName;
            this.sheetCode = sheetCode;
        }
        #endregion
        #region Custom Property
        public string SheetName
        {
            get { return sheetName; }
            set { sheetName = value; }
        }
        public string SheetCode
        {
            get { return sheetCode; }
            set { sheetCode = value; }
        }
        #endregion
    }
	#endregion

    /// <summary>
    /// Public-field record for a cell event definition; nothing in this class fills or validates
    /// the fields.
    /// </summary>
    public class MTXCellEVentProperty
    {
        public int				Id;
        public string			Name;
        public object	EventType;
        public object	ActionType;
        public string			BaseCell;      
        public string			RowLinkCell;   
        public string			ColLinkCell;       
        public string			EventArea;       
        public string			ActiveCell;        
        public YesNo       RefreshData;             
        public string			MacroName;     
    }

    #region 로컬에 파일저장(쿼리 주석제거, 쿼리 타이틀, 비고준비)
    /// <summary>
    /// History를 관리하는 class.
    /// </summary>
    public class SQLHistory
    {
        #region Member Variable
        /// <summary>
        /// Path of the XML history file, used both for loading in the constructor and for every
        /// save.
        /// </summary>
        private string sqlPath;
        /// <summary>
        /// Maximum number of history entries kept; deleteCountNode trims down to this many.
        /// </summary>
        private uint count = 1000;
        private ArrayList arrSQLHistory = new ArrayList();
        private XmlDocument xmlDoc = null;
        #endregion

        #region Constructors
        /// <summary>
        /// The file must already contain MatrixReportDesigner/History; a load failure is only
        /// published, leaving an empty document on which later lookups find nothing.
        /// </summary>
        public SQLHistory(string sqlPath)
        {
            try
            {
                this.sqlPath = sqlPath;
                xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(this.sqlPath);
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
        }
        #endregion

        #region function
        /// <summary>
        /// Removes the oldest entries, those first in document order, until Count remain. Example:
        /// with Count 1000 and 1003 nodes, nodes 0, 1 and 2 are removed; with Count 0 every node is
        /// removed.
        /// </summary>
        private void deleteCountNode(bool bSave)
        {
            try
            {
                XmlNodeList nodes = xmlDoc.SelectNodes("MatrixReportDesigner/History/Node");
                if (nodes.Count > count)
                {
                    XmlNode node = xmlDoc.SelectSingleNode("MatrixReportDesigner/History");
                    // The node list is counted before the loop, so the bound nodes.Count - count
                    // stays fixed while children are removed.
                    for (int i = 0; i < (nodes.Count - this.count); i++)
                        node.RemoveChild(nodes[i]);

                    // The save flag lets SetSQLHistoryNode trim without saving and then save once
                    // after its own change.
                    if (bSave)
                        CommonFun.XmlSave(sqlPath, ref xmlDoc);
                }
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
        }

        /// <summary>
        /// Trims and saves first so the returned list never exceeds Count entries.
        /// </summary>
        public ArrayList GetSQLHistoryList()
        {
            try
            {
                deleteCountNode(true);
                arrSQLHistory = new ArrayList();
                XmlNodeList nodes = xmlDoc.SelectNodes("MatrixReportDesigner/History/Node");

                // Entries come back in document order, oldest first. A node missing any of the
                // four attributes throws; the exception is published and the list built so far is
                // returned.
                foreach (XmlNode node in nodes)
                    arrSQLHistory.Add(new SQLHistoryNode(node.InnerText, node.Attributes["Date"].Value, node.Attributes["Time"].Value, node.Attributes["ConnectionName"].Value, node.Attributes["ServerUrl"].Value));
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
            return arrSQLHistory;
        }

        /// <summary>
        /// Returns "" on success, or the message from ExceptionManager when anything fails, such as
        /// a missing History element.
        /// </summary>
        public string SetSQLHistoryNode(SQLHistoryNode sqlHistoryNode)
        {
            string message = "";
            try
            {
                // The new element is appended as the last child, so it is the newest entry and the
                // last to be trimmed.
                XmlNode node = xmlDoc.SelectSingleNode("MatrixReportDesigner/History");
                XmlElement element = xmlDoc.CreateElement("Node");

                XmlAttribute atExecuteDate = xmlDoc.CreateAttribute("Date");
                atExecuteDate.Value = sqlHistoryNode.ExecuteDate;
                element.Attributes.Append(atExecuteDate);

                XmlAttribute atExecuteTime = xmlDoc.CreateAttribute("Time");
                atExecuteTime.Value = sqlHistoryNode.ExecuteTime;
                element.Attributes.Append(atExecuteTime);

                XmlAttribute atConnectionName = xmlDoc.CreateAttribute("ConnectionName");
                atConnectionName.Value = sqlHistoryNode.ConnectionName;
                element.Attributes.Append(atConnectionName);

                // 연결주소가 변경됨에 따라 Node에 변경된 주소로 세팅해준다.
                XmlAttribute atServerUrl = xmlDoc.CreateAttribute("ServerUrl");
                atServerUrl.Value = sqlHistoryNode.ServerUrl;
                element.Attributes.Append(atServerUrl);

                // InnerText escapes the query's markup characters when the document is written, so
                // the query text reads back unchanged.
                element.InnerText = sqlHistoryNode.Query;
                node.AppendChild(element);
                // Trims in memory only; the save on the next line writes the new entry and the
                // trimming together.
                deleteCountNode(false);
                CommonFun.XmlSave(sqlPath, ref xmlDoc);
            }
            catch (Exception exp)
            {
                // Publish's return value is handed back so the caller can show the message.
                message = ExceptionManager.GetInstance().Publish(exp);
            }
            return message;
        }
        #endregion

        #region property
        /// <summary>
        /// Raising or lowering Count takes effect at the next trim, inside GetSQLHistoryList or
        /// SetSQLHistoryNode.
        /// </summary>
        public uint Count
        {
            get { return count; }
            set { count = value; }
        }
        #endregion
        /// <summary>
        /// Drops the cached list and document; afterwards the other methods fail and their
        /// exceptions are published.
        /// </summary>
        public void Close()
        {
            try
            {
                if (arrSQLHistory != null) arrSQLHistory = null;
                if (xmlDoc != null) xmlDoc = null;
            }
            catch (Exception exp)
            {
                ExceptionManager.GetInstance().Publish(exp);
            }
        }
        /// <summary>
        /// Calls Close when the object is collected.
        /// </summary>
        ~SQLHistory()
        {
            Close();
        }
    }

    /// <summary>
    /// 쿼리 정보를 가지고 있는 class.
    /// </summary>    
    public class SQLHistoryNode
    {
        #region Member Variable
        private string query;
        private string executeDate;
        private string executeTime;
        private string connectionName;
        private string serverUrl;
        #endregion

        #region Constructors
        /// <summary>
        /// Stored exactly as given; SetSQLHistoryNode writes each value into an attribute or the
        /// node text, and GetSQLHistoryList rebuilds nodes from those in the same order.
        /// </summary>
        public SQLHistoryNode(string query, string executeDate, string executeTime, string connectionName, string serverUrl)
        {
            this.query = query;
            this.executeDate = executeDate;
            this.executeTime = executeTime;
            this.connectionName = connectionName;

            this.serverUrl = serverUrl;
        }
        #endregion

        #region Custom Property
        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        public string ExecuteDate
        {
            get { return executeDate; }
            set { executeDate = value; }
        }

        public string ExecuteTime
        {
            get { return executeTime; }
            set { executeTime = value; }
        }

        public string ConnectionName
        {
            get { return connectionName; }
            set { connectionName = value; }
        }
        /// <summary>
        /// 웹연결주소 변수.
        /// </summary>
        public string ServerUrl
        {
            get { return serverUrl; }
            set { serverUrl = value; }
        }
        #endregion
    }
    #endregion
}
