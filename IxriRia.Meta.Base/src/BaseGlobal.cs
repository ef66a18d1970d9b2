/*
 * Holds the process-wide state of the designer: the shared instance, the configuration, resource,
 * exception and logging helpers, the COM core connection and loader, user roles, server options,
 * and the DBMS and meta-link tables. The constructor opens the configuration and, when a language
 * code is passed, overrides and saves the culture before building the resource helper and the
 * DevExpress localizer. initCore must run before CoreDataLoader is read, because that getter
 * copies settings from FCoreConnection. Setting ConnectionList rebuilds the data loader collection
 * and maps each SID through MetaLinkTable, so the meta-link table must already be set for that
 * mapping to apply. Dispose closes the loaders and releases the COM objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Win32;

using System.Data;
using System.Runtime.InteropServices;

using IxriRia.Diagram.DataLoader;


using IxriRia.Meta.Config;
using IxriRia.Meta.Const;
using IxriRia.Meta.Localize;
using IxriRia.Meta.Util;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;

using MatrixCoreLib;

namespace IxriRia.Meta.Base
{
    /// <summary>
    /// Shared through the static getInstance overloads, and also constructible directly; each
    /// constructed object opens its own ConfigHelper and ResourceHelper.
    /// </summary>
    public class BaseGlobal : IDisposable
    {
        #region BaseGlobal
        /// <summary>
        /// Shared instance returned by both getInstance overloads; the parameterless one creates it
        /// on first use, the language overload overwrites it.
        /// </summary>
        private static BaseGlobal instance = null;
        //! @brief Global 을 생성합니다.(GetInstance)
        /**
         * GetInstance()  
         */
        public static BaseGlobal getInstance()
        {
            // The first call builds with a null language, so the culture stored in configuration
            // is used unchanged and UsedApplicationStartLanguage stays false.
            if (instance == null)
                instance = new BaseGlobal();
            return instance;
        }

        public static BaseGlobal getInstance(string lang)
        {
            // Always builds a new instance and replaces the shared one, even when one exists;
            // callers that kept the earlier reference keep a separate object with its own helpers.
            instance = new BaseGlobal(lang);
            return instance;
        }

        // 생성자
        public BaseGlobal()
            : this(null)
        {
        }

        // 생성자 - 실행 시 넘어온 언어 코드 적용
        public BaseGlobal(string langCode)
        {
            // Configuration is opened first because the culture, the core debug level and the log
            // path are all read from it.
            FConfigHelper = new ConfigHelper();
            FConfigHelper.Open();

            // Stays false unless a non-empty language code is applied below.
            UsedApplicationStartLanguage = false;

            if (!string.IsNullOrEmpty(langCode))
            {
                // The comparisons are ordinal and case-sensitive: "ko" or "kr" gives Korean, "jp"
                // Japan, "zh" or "ch" China, "vi" Vietnamese, and any other non-empty code, such
                // as "en", "de" or "KO", falls to English.
                if ("kr".Equals(langCode) || "ko".Equals(langCode))
                    ConfigHelper.CultureLocale = CultureLocale.Korean;
                else if ("jp".Equals(langCode))
                    ConfigHelper.CultureLocale = CultureLocale.Japan;
                else if ("ch".Equals(langCode) || "zh".Equals(langCode))
                    ConfigHelper.CultureLocale = CultureLocale.China;
                else if ("vi".Equals(langCode))
                    ConfigHelper.CultureLocale = CultureLocale.Vietnamese;
                else
                    ConfigHelper.CultureLocale = CultureLocale.English;

                UsedApplicationStartLanguage = true;
                // Save runs only on an override, so a start without a language code writes nothing
                // back to the configuration from this constructor.
                ConfigHelper.Save();
            }

            // Built after the override so that resources load in the culture just chosen; the same
            // locale is passed to the constructor and set again on the property.
            FReourceHelper = new ResourceHelper(FConfigHelper.CultureLocale);
            FReourceHelper.CultureLocale = FConfigHelper.CultureLocale;
            FExceptionManager = ExceptionManager.GetInstance();
            FLogger = Logger.GetInstance();

            // Every branch, including the default taken by China and English, installs a
            // DevExpressLocalizer built with this instance, so DevExpress editor texts go through
            // it for all cultures.
            switch (FReourceHelper.CultureLocale)
            {
                case CultureLocale.Japan:
                    DevExpress.XtraEditors.Controls.Localizer.Active = new DevExpressLocalizer(this);
                    break;
                case CultureLocale.Korean:
                    DevExpress.XtraEditors.Controls.Localizer.Active = new DevExpressLocalizer(this);
                    break;
                case CultureLocale.Vietnamese:
                    DevExpress.XtraEditors.Controls.Localizer.Active = new DevExpressLocalizer(this);
                    break;
                default:
                    DevExpress.XtraEditors.Controls.Localizer.Active = new DevExpressLocalizer(this);
                    break;
            }

            // The four titles are static members of MsgBox, so each construction sets the same
            // caption process-wide for error, info, question and warning boxes.
            MsgBox.MSG_TITLE_ERROR = "i-META Designer";
            MsgBox.MSG_TITLE_INFO = "i-META Designer";
            MsgBox.MSG_TITLE_QUEST = "i-META Designer";
            MsgBox.MSG_TITLE_WARN = "i-META Designer";
        }

        /// <summary>
        /// The finalizer only marks the instance disposed; core and managed objects are released by Dispose.
        /// </summary>
        ~BaseGlobal()
        {
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Inverse of the constructor's mapping, using the short forms it accepts: Korean gives
        /// "ko", Japan "jp", China "ch", English "en", Vietnamese "vi"; a start code of "zh"
        /// therefore reads back as "ch". Any other culture value returns an empty string.
        /// </summary>
        public string getPortalLanguageCode()
        {
            switch (ConfigHelper.CultureLocale)
            {
                case CultureLocale.Korean:
                    return "ko";
                case CultureLocale.Japan:
                    return "jp";
                case CultureLocale.China:
                    return "ch";
                case CultureLocale.English:
                    return "en";
                case CultureLocale.Vietnamese: //ver 9.3.3.8 베트남 추가
                    return "vi";
            }
            return "";
        }

        bool mUsedApplicationStartLanguage;
        /// <summary>
        /// True only when this instance's culture came from a language code passed at start rather
        /// than from the stored configuration.
        /// </summary>
        public bool UsedApplicationStartLanguage
        {
            get { return mUsedApplicationStartLanguage; }
            set { mUsedApplicationStartLanguage = value; }
        }

        #endregion

        #region Private Section
        /// <summary>
        /// Set at the end of Dispose(bool) on every path, so later calls do nothing.
        /// </summary>
        bool FDisposed = false;

        // 공통 Progress Bar 인스턴스
        private ProgressBar FProgressBar = null;

        // Main Form
        private Form FMainForm = null;

        // 리소스 헬퍼 인스턴스
        private ResourceHelper FReourceHelper = null;

        // 에러 처리를 담당하는 Exception Manager 인스턴스
        private ExceptionManager FExceptionManager = null;

        // 로그 처리 담당 로거 인스턴스
        private Logger FLogger = null;

        // 환경설정을 담당하는 ConfigHelper 인스턴스
        private ConfigHelper FConfigHelper = null;

        // i-META Core Connection 
        private MatrixCoreLib.ConnectionClass FCoreConnection = null;

        /// <summary>
        /// Plain storage for the license properties below; each starts as an empty string, never
        /// null, until a caller assigns one.
        /// </summary>
        private string _company = "";
        private string _licenseName = "";
        private string _licenseKey = "";

        // LicenseComponent 접속
        private LicenseComponent FLicenseComponent = null;

        //ver 7.0.0.7
        private string serviceURL = "";

        // Portal 사용자 정보
        private stUserInfo FUserInfo;

        // i-META Core Loader
        private MatrixCoreLib.DataLoaderClass FCoreLoader = null;

        // 조직도 루트 노드
        private MatrixCoreLib.NodeItem FCoreRootDeptNode = null;
        // 그룹도 루트 노드
        private MatrixCoreLib.NodeItem FCoreRootGroupNode = null;

        // DBMS 접속 리스트
        private DataTable FConnectionList = null;
        // DBMS 정보 리스트
        private DataTable FDBMSList = null;

        // 사용자 Role 리스트
        private List<string> muserRoles = null;

        // 서버 옵션
        private BaseItemCollection FServerOptions = null;

        // Global 시작시 넘어온 Argument List
        private string[] FApplicationArguments = null;

        // 업무영역 
        private MatrixCoreLib.enModuleType FAppMoluleType = MatrixCoreLib.enModuleType.enModuleTypeDictionary;

        // 포탈에서 로그인 했는지 여부, 이 값이 true이면 포탈 프로세서로 디자이너를 실행 시킨 것임
        bool FIsLogInFromSSO;

        /// <summary>
        /// Columns read by the meta-link lookups: DBMS_SID and SCHEMA_NAME on the source side,
        /// TO_DBMS_SID and TO_SCHEMA_NAME on the target side.
        /// </summary>
        private DataTable FMetaLinkTable = null;

        // 데이터 로더 목록
        private BaseItemCollection FDataLoaderCollection = new BaseItemCollection();

        /// <summary>
        /// CoreDataLoader copies UserInfo.User.code when it first builds the loader, so the user
        /// info must be set before that first read.
        /// </summary>
        public MatrixCoreLib.stUserInfo UserInfo
        {
            get { return FUserInfo; }
            set { FUserInfo = value; }
        }

        /// <summary>
        /// Creates the core connection with debug mode always on, the level and log path taken from
        /// configuration, and alerts off. The progress bar, the license component and every data
        /// loader later built with FCoreConnection depend on this call; before it, ProgressBar
        /// returns null.
        /// </summary>
        public void initCore()
        {
            FCoreConnection = new MatrixCoreLib.ConnectionClass();
            FCoreConnection.IsDebugMode = true;
            FCoreConnection.DebugLevel = this.FConfigHelper.CoreDebugLevel;
            FCoreConnection.LogfilePath = this.FConfigHelper.GetCoreLogPath();
            FCoreConnection.DisplayAlert = false;

            FProgressBar = new ProgressBar(this);
            FProgressBar.CoreConnection = FCoreConnection;
            FLicenseComponent = new MatrixCoreLib.LicenseComponentClass();
        }

        public ResourceHelper ReourceHelper
        {
            get
            {
                return FReourceHelper;
            }

        }

        public ExceptionManager ExceptionHelper
        {
            get
            {
                return FExceptionManager;
            }
        }

        public Logger Logger
        {
            get
            {
                return FLogger;
            }
        }
        public ConfigHelper ConfigHelper
        {
            get { return FConfigHelper; }
            set { FConfigHelper = value; }
        }

        /// <summary>
        /// Whatever connection is held here at Dispose time is closed if open and released as a COM
        /// object.
        /// </summary>
        public MatrixCoreLib.ConnectionClass CoreConnection
        {
            get { return FCoreConnection; }
            set { FCoreConnection = value; }
        }



        //ver 7.0.0.4
        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }

        //ver 7.0.0.7
        public string LicenseName
        {
            get { return _licenseName; }
            set { _licenseName = value; }
        }

        //ver 7.0.0.7
        public string LicenseKey
        {
            get { return _licenseKey; }
            set { _licenseKey = value; }
        }

        public MatrixCoreLib.LicenseComponent LicenseComponent
        {
            get { return FLicenseComponent; }
            set { FLicenseComponent = value; }
        }

        //ver 7.0.0.7
        public string ServiceURL
        {
            get { return serviceURL; }
            set { serviceURL = value; }
        }

        public bool IsLogInFromSSO
        {
            get { return FIsLogInFromSSO; }
            set { FIsLogInFromSSO = value; }
        }

        // i-META Core Data Loader
        public MatrixCoreLib.DataLoaderClass CoreDataLoader
        {
            get
            {
                // Built lazily on first read; the connection, alert, debug and log settings and
                // the user code are copied at that moment, so later changes to the connection or
                // user are not picked up by this loader.
                if (FCoreLoader == null)
                {
                    FCoreLoader = new MatrixCoreLib.DataLoaderClass();

                    FCoreLoader.ActiveConnection = FCoreConnection;
                    FCoreLoader.DisplayAlert = FCoreConnection.DisplayAlert;
                    FCoreLoader.DebugLevel = FCoreConnection.DebugLevel;
                    FCoreLoader.LogfilePath = FCoreConnection.LogfilePath;

                    FCoreLoader.userCode = UserInfo.User.code;
                }
                return FCoreLoader;
            }

            // Assigning null makes the next read build a fresh loader from the current connection
            // and user.
            set
            {
                FCoreLoader = value;
            }
        }

        // 조직도 루트 노드
        public MatrixCoreLib.NodeItem CoreRootDeptNode
        {
            get
            {
                return FCoreRootDeptNode;
            }
            set
            {
                FCoreRootDeptNode = value;
            }
        }
        // 그룹도 루트 노드
        public MatrixCoreLib.NodeItem CoreRootGroupNode
        {
            get
            {
                return FCoreRootGroupNode;
            }
            set
            {
                FCoreRootGroupNode = value;
            }
        }

        // DBMS 접속 목록
        public DataTable ConnectionList
        {
            get
            {
                return FConnectionList;
            }
            // Each assignment rebuilds DataLoaderCollection from the new table; assigning null
            // leaves the collection empty.
            set
            {
                FConnectionList = value;
                fnCreateDataLoaderCollection();
            }
        }


        //---------------------------------------------------------------
        // DataLoader 생성
        //---------------------------------------------------------------
        private void fnCreateDataLoaderCollection()
        {
            // The rebuild starts from an empty collection, so loaders from an earlier table are
            // removed from it here without being closed.
            FDataLoaderCollection.Clear();

            if (FConnectionList == null)
                return;

            foreach (DataRow row in FConnectionList.Rows)
            {
                // A row that throws, for example one lacking DBMS_CODE or DBMS_SID, is skipped and
                // the remaining rows are still processed.
                try
                {
                    // DBMS_CODE serves as both the id and the name of the item.
                    DataLoaderItem dataLoaderItem = new DataLoaderItem(row["DBMS_CODE"].ToString(), row["DBMS_CODE"].ToString());
                    dataLoaderItem.DataLoader = new IxriRia.Diagram.DataLoader.DataLoader(MatrixCoreLib.enSchemaMethod.enSchemaWithRolePrefix, row["DBMS_CODE"].ToString());
                    dataLoaderItem.DataLoader.ActiveConnection = FCoreConnection;

                    // The raw SID is mapped back through the meta-link table: with a row whose
                    // TO_DBMS_SID is "B" and DBMS_SID is "A", a connection with SID "B" gets a
                    // loader on "A".
                    string dbSid = row["DBMS_SID"].ToString();
                    // Meta_Link에 의해 SID가 변경 되어야 하는 경우
                    dbSid = getMetaLinkSID(dbSid);

                    dataLoaderItem.DataLoader.DBMSSID = dbSid;
                    dataLoaderItem.DataLoader.IsNoAuthority = true; // 팀단위에서 사용하기 위해 권한이 필요 없도록

                    // When several rows share a DBMS_CODE, the first one wins and later ones are
                    // dropped.
                    if (FDataLoaderCollection.ContainsKey(dataLoaderItem.Id) == false)
                    {
                        FDataLoaderCollection.Add(dataLoaderItem);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // DBMS 정보
        public DataTable DBMSList
        {
            get
            {
                return FDBMSList;
            }
            set
            {
                FDBMSList = value;
            }
        }


        // 사용자 Role 리스트중에 특정 role이 있는지 확인
        public bool HasRole(string role)
        {
            // Before setUserRole has run, every role check answers false.
            if (muserRoles == null)
                return false;

            return muserRoles.Contains(role);
        }

        public void setUserRole(DataTable table)
        {
            // Replaces any earlier roles; a null table yields an empty list, so HasRole then
            // answers false for any role. Only the first column is read, through DefaultView, so
            // that view's row filter and sort apply.
            muserRoles = new List<string>();
            if (table != null)
            {
                foreach (DataRowView row in table.DefaultView)
                {
                    muserRoles.Add((string)row[0]);
                }
            }
        }

        // 서버 옵션
        public BaseItemCollection ServerOptions
        {
            get { return FServerOptions; }
            set { FServerOptions = value; }
        }

        public void setServerOptions(DataTable table)
        {
            // The new collection is assigned before the loop, so a null table leaves an empty
            // collection and publishes the resulting exception; rows added before a failing row
            // are kept.
            ServerOptions = new BaseItemCollection();
            try
            {
                foreach (DataRowView row in table.DefaultView)
                {
                    ServerOptions.Add(Convert.ToString(row["OPTION_CODE"]), Convert.ToString(row["OPTION_VALUE"]));
                }
            }
            catch (Exception err)
            {
                ExceptionHelper.Publish(err);
            }
        }

        /// <summary>
        /// Returns null both before setServerOptions runs and for an unknown key; otherwise the
        /// matching item's Name.
        /// </summary>
        public string getServerOption(string key)
        {
            if (ServerOptions == null)
                return null;

            if (ServerOptions.ContainsKey(key))
            {
                return ServerOptions[key].Name;
            }

            return null;
        }



        // 메타관리 조회 권한
        public bool HasMetaManagerRole()
        {
            return HasRole("6"); //메타관리 조회는 6임. commonService.Instance.ROLE_META_MANAGER_VIEWER
        }

        public DataTable MetaLinkTable
        {
            get { return FMetaLinkTable; }
            set { FMetaLinkTable = value; }
        }

        /// <summary>
        /// Maps a source pair (sid, schema) to its target: with a row A/S to B/T, passing "A" and
        /// "S" yields "B" and "T". Rows whose target SID or schema is empty are passed over and the
        /// search continues; the first usable match wins. Both arguments stay unchanged when either
        /// table is null or nothing matches.
        /// </summary>
        public void getMetaLinkInfo(ref string sid, ref string schema)
        {
            if (MetaLinkTable == null)
                return;

            if (DBMSList == null)
                return;


            foreach (DataRow row in MetaLinkTable.Rows)
            {
                if (Convert.ToString(row["DBMS_SID"]).Equals(sid) && Convert.ToString(row["SCHEMA_NAME"]).Equals(schema))
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(row["TO_DBMS_SID"])) && !string.IsNullOrEmpty(Convert.ToString(row["TO_SCHEMA_NAME"])))
                    {
                        sid = Convert.ToString(row["TO_DBMS_SID"]);
                        schema = Convert.ToString(row["TO_SCHEMA_NAME"]);

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Reverse of getMetaLinkInfo: a row matching the target pair replaces both values with its
        /// source pair, with no check for empty source values; the first match wins.
        /// </summary>
        public void getMetaLinkInfoEx(ref string sid, ref string schema)
        {
            if (MetaLinkTable == null)
                return;

            if (DBMSList == null)
                return;


            foreach (DataRow row in MetaLinkTable.Rows)
            {
                if (Convert.ToString(row["TO_DBMS_SID"]).Equals(sid) && Convert.ToString(row["TO_SCHEMA_NAME"]).Equals(schema))
                {
                    sid = Convert.ToString(row["DBMS_SID"]);
                    schema = Convert.ToString(row["SCHEMA_NAME"]);

                    break;
                }
            }
        }
        /// <summary>
        /// Reverse mapping on the SID alone; the first row whose TO_DBMS_SID matches gives its
        /// DBMS_SID, otherwise the input is returned.
        /// </summary>
        public string getMetaLinkSID(string sid)
        {
            if (MetaLinkTable != null)
            {
                foreach (DataRow row in MetaLinkTable.Rows)
                {
                    if (Convert.ToString(row["TO_DBMS_SID"]).Equals(sid))
                    {
                        sid = Convert.ToString(row["DBMS_SID"]);
                        break;
                    }
                }
            }

            return sid;
        }

        /// <summary>
        /// Also maps a target SID back to a source, but without a break the last matching row wins:
        /// with rows A1 and A2 both targeting "B", getMetaLinkSID("B") gives "A1" while this gives
        /// "A2". An empty result falls back to the input SID.
        /// </summary>
        public string getMetaLinkTargetSidList(string sid)
        {
            string result = "";
            if (MetaLinkTable != null)
            {
                foreach (DataRow row in MetaLinkTable.Rows)
                {
                    if (Convert.ToString(row["TO_DBMS_SID"]).Equals(sid))
                    {
                        result = Convert.ToString(row["DBMS_SID"]);
                    }
                }
            }

            if (string.IsNullOrEmpty(result))
                return sid;

            return result;
        }

        /// <summary>
        /// Compares against "SID.SCHEMA" built from each row's source columns, for example "A.S",
        /// and returns the first row that matches; otherwise null.
        /// </summary>
        public DataRow getMetaLinkRow(string code)
        {
            if (MetaLinkTable != null)
            {
                foreach (DataRow row in MetaLinkTable.Rows)
                {
                    string bCode = string.Format("{0}.{1}", row["DBMS_SID"], row["SCHEMA_NAME"]);
                    if (bCode == code)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A code containing a dot returns the part before the first dot without any lookup, so
        /// "A.S" gives "A". Otherwise the first DBMSList row with an exactly equal DBMS_CODE
        /// supplies DBMS_SID, and the passed sid is the fallback, including when the list is null.
        /// </summary>
        public string getDataBaseSID(string dbmsCode, string sid)
        {
            string[] sidList = dbmsCode.Split(new char[] { '.' });
            if (sidList.Length > 1)
                return sidList[0];

            if (DBMSList == null)
                return sid;

            foreach (DataRow row in DBMSList.Rows)
            {
                if (row["DBMS_CODE"].ToString().Equals(dbmsCode))
                {
                    return row["DBMS_SID"].ToString();
                }
            }

            return sid;
        }

        /// <summary>
        /// PRODUCT_NO is cast straight to the enum; a null list or an unknown code yields Oracle as
        /// the default.
        /// </summary>
        public MatrixCoreLib.enDBType getDBMSType(string dbmsCode)
        {
            if (DBMSList != null)
            {
                foreach (DataRow row in DBMSList.Rows)
                {
                    if (row["DBMS_CODE"].ToString().Equals(dbmsCode))
                    {
                        return (MatrixCoreLib.enDBType)Convert.ToInt32((row["PRODUCT_NO"]));
                    }
                }
            }

            return MatrixCoreLib.enDBType.DBSERVER_ORACLE;
        }

        /// <summary>
        /// Returns DBMS_UID of the first row whose DBMS_CODE is "MTXRPTY", or the given default
        /// when the list is null or no row matches.
        /// </summary>
        public string getRepositoryDBUser(string defaultValue)
        {
            if (DBMSList == null)
                return defaultValue;

            foreach (DataRow row in DBMSList.Rows)
            {
                if (row["DBMS_CODE"].ToString().Equals("MTXRPTY"))
                {
                    return row["DBMS_UID"].ToString();
                }
            }

            return defaultValue;
        }

        public BaseItemCollection DataLoaderCollection
        {
            set { FDataLoaderCollection = value; }
            get { return FDataLoaderCollection; }
        }


        //---------------------------------------------------------------------
        // DataLoader Item 생성 (참조 추가 & 팀 단위 작업에서 호출)
        //---------------------------------------------------------------------
        public DataLoaderItem CreateDataLoaderItem(string dbmsCode, string sid)
        {
            // Builds an item the same way the collection rebuild does, including the meta-link SID
            // mapping and no-authority mode, but does not add it to DataLoaderCollection and does
            // no duplicate check; the caller owns it.
            DataLoaderItem dataLoaderItem = new DataLoaderItem(dbmsCode, dbmsCode);
            dataLoaderItem.DataLoader = new IxriRia.Diagram.DataLoader.DataLoader(MatrixCoreLib.enSchemaMethod.enSchemaWithRolePrefix, dbmsCode);
            dataLoaderItem.DataLoader.ActiveConnection = FCoreConnection;

            string dbSid = sid;

            // Meta_Link에 의해 SID가 변경 되어야 하는 경우
            dbSid = getMetaLinkSID(dbSid);

            dataLoaderItem.DataLoader.DBMSSID = dbSid;
            dataLoaderItem.DataLoader.IsNoAuthority = true; // 팀단위에서 사용하기 위해 권한이 필요 없도록

            return dataLoaderItem;
        }

        // Progress Bar
        public ProgressBar ProgressBar
        {
            get
            {
                return FProgressBar;
            }
        }

        // 2012.08.27 업무 영역
        public MatrixCoreLib.enModuleType AppModuleType
        {
            get
            {
                return FAppMoluleType;
            }
            set
            {
                FAppMoluleType = value;
            }
        }

        // 2013.12.04 MainForm
        public Form MainForm
        {
            get
            {
                return FMainForm;
            }
            set
            {
                FMainForm = value;
            }
        }
        public string[] ApplicationArguments
        {
            get { return FApplicationArguments; }
            set { FApplicationArguments = value; }
        }
        #endregion

        #region IDisposable 멤버

        /// <summary>
        /// The explicit path: Dispose(true) does the real release work, and suppressing
        /// finalization keeps the finalizer from running afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!FDisposed)
            {
                // Everything is released only on an explicit Dispose when the core connection exists. If initCore never
                // ran, nothing here executes, but the instance is still marked disposed.
                if (disposing && FCoreConnection != null)
                {
                    // An exception at any step below ends the remaining releases silently, and the
                    // instance is still marked disposed.
                    try
                    {

                        // These helpers are only dereferenced here, not disposed.
                        FReourceHelper = null;
                        FConfigHelper = null;
                        FExceptionManager = null;
                        FProgressBar = null;

                        // Only the connection table is disposed; DBMSList, MetaLinkTable and the
                        // server options are left alone or merely dropped.
                        if (FConnectionList != null)
                            FConnectionList.Dispose();

                        FConnectionList = null;
                        FDBMSList = null;


                        if (FDataLoaderCollection != null)
                        {
                            // Each loader is closed, but the items stay in the collection.
                            foreach (DataLoaderItem dataLoader in FDataLoaderCollection)
                            {
                                if (dataLoader.DataLoader != null)
                                    dataLoader.DataLoader.Close();
                            }
                        }

                        // Core objects are COM objects, so each is released explicitly; the root
                        // nodes are cleared before release.
                        if (FCoreLoader != null)
                        {
                            Marshal.ReleaseComObject(FCoreLoader);
                            FCoreLoader = null;
                        }

                        if (FCoreRootDeptNode != null)
                        {
                            FCoreRootDeptNode.Clear();
                            Marshal.ReleaseComObject(FCoreRootDeptNode);
                            FCoreRootDeptNode = null;
                        }

                        if (FCoreRootGroupNode != null)
                        {
                            FCoreRootGroupNode.Clear();
                            Marshal.ReleaseComObject(FCoreRootGroupNode);
                            FCoreRootGroupNode = null;
                        }

                        // The connection is closed only when open, and released last because the
                        // loaders and nodes above were used with it.
                        if (FCoreConnection.Opened == true)
                            FCoreConnection.Close();

                        Marshal.ReleaseComObject(FCoreConnection);
                        FCoreConnection = null;

                    }
                    catch (System.Exception )
                    {
                    }
                }
            }
            // Reached on every path, including the finalizer's Dispose(false) and the case where
            // initCore never ran.
            FDisposed = true;
        }
        #endregion



    }
}
