using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using Microsoft.Win32;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Interface;
using IXRIRIA.ZENRELIO.Core.Data;
using Newtonsoft.Json;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// The settings of a designer session (server URLs, user, options, variables), handed from the
    /// portal or OCX to the Excel module and the designer windows; serialised as JSON or DataContract
    /// XML to pass it to another process.
    /// </summary>
    [DataContract]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class MatrixProperty : BelveLiaProperty
    {
        private Dictionary<string, string> _resourceStrings = new Dictionary<string, string>();
        private List<string> _tempFiles = new List<string>();

        /// <summary>Where the login of the add-in is kept (HKCU).</summary>
        public const string RegistryKeyPath = @"Software\IXRIRIA\belveLia";

        /// <summary>Bits of DisableFeature that no enDisableFeature member names.</summary>
        public static class enDisableFeatureFlag
        {
            public const int TableStyle = 536870912;
        }

        /// <summary>Bits of EnableFeature that no enEnableFeature member names.</summary>
        public static class enEnableFeatureFlag
        {
            public const int TotalCount = 1073741824;
        }

        public MatrixProperty()
        {
            AppInfo = new ApplicationInfo();
            PortalProperty = new PortalProperty();
            Variables = new Dictionary<string, ParamItem>();
            LanguageTable = new Dictionary<string, string>();
        }

        /// <summary>The folder of this assembly (the program folder of the designer).</summary>
        public static string AssemblyDirectory
        {
            get { return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath); }
        }

        /// <summary>The name of the folder that holds this assembly.</summary>
        public static string AssemblyDirectoryName
        {
            get { return new DirectoryInfo(AssemblyDirectory).Name; }
        }

        [DataMember] public ApplicationInfo AppInfoData { get; set; }
        [IgnoreDataMember, JsonIgnore]
        public IApplicationInfo AppInfo
        {
            get { return AppInfoData; }
            set { AppInfoData = value as ApplicationInfo; }
        }

        [DataMember] public PortalProperty PortalPropertyData { get; set; }
        [IgnoreDataMember, JsonIgnore]
        public IPortalProperty PortalProperty
        {
            get { return PortalPropertyData; }
            set { PortalPropertyData = value as PortalProperty; }
        }

        /// <summary>Global and control variables by name.</summary>
        [DataMember] public Dictionary<string, ParamItem> Variables { get; set; }

        /// <summary>Captions of the meta items by item code, in the session's language.</summary>
        [DataMember] public Dictionary<string, string> LanguageTable { get; set; }

        [DataMember] public int LanguageID { get; set; }
        [DataMember] public string LanguageCode { get; set; }
        [DataMember] public string BaseURL { get; set; }
        [DataMember] public string ServerURL { get; set; }
        [DataMember] public string DownloadURL { get; set; }
        [DataMember] public string UploadURL { get; set; }
        [DataMember] public string DesignerMainURL { get; set; }
        [DataMember] public bool IsDesignerMode { get; set; }
        [DataMember] public string DataSourceURL { get; set; }
        [DataMember] public string ShellURL { get; set; }
        [DataMember] public string SQLErrorCheckURL { get; set; }
        [DataMember] public string ExportURL { get; set; }
        [DataMember] public string METAServiceURL { get; set; }
        [DataMember] public string iBIGServiceURL { get; set; }
        [DataMember] public string TemplateURL { get; set; }
        [DataMember] public string LanguageServiceURL { get; set; }
        [DataMember] public string BackupPath { get; set; }
        [DataMember] public string EncryptedUserCode { get; set; }
        [DataMember] public string UserCode { get; set; }
        [DataMember] public string UserName { get; set; }
        [DataMember] public string OrgCode { get; set; }
        [DataMember] public int RepositoryDBType { get; set; }
        [DataMember] public bool IsEditMode { get; set; }
        [DataMember] public bool IsFloating { get; set; }
        [DataMember] public bool IsPrintPreview { get; set; }
        [DataMember] public bool IsShowExcelMenu { get; set; }
        [DataMember] public bool IsShowPivotFieldList { get; set; }
        [DataMember] public string WorkPath { get; set; }
        [DataMember] public bool IsParamEnc { get; set; }
        [DataMember] public bool SkipFocus { get; set; }
        [DataMember] public bool EnableWorkbook { get; set; }
        [DataMember] public bool EnableDatasetContext { get; set; }
        [DataMember] public bool EnableMemoryStream { get; set; }
        [DataMember] public bool EnableAgent { get; set; }
        [DataMember] public bool IsAgentLoaded { get; set; }
        [DataMember] public bool EnableShareApplication { get; set; }
        [DataMember] public bool EnableEvents { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public bool IsAutoLogin { get; set; }
        [DataMember] public bool UseAddin { get; set; }
        [DataMember] public string FileExt { get; set; }
        [DataMember] public string SaveFileExt { get; set; }
        [DataMember] public string FixParam { get; set; }
        [DataMember] public string ModuleName { get; set; }
        [DataMember] public int ConditionHeight { get; set; }
        [DataMember] public string PrintTitle { get; set; }
        [DataMember] public int PrintTitleHeight { get; set; }
        [DataMember] public string PrintDetail { get; set; }
        [DataMember] public int Cookie { get; set; }
        [DataMember] public bool IsRunning { get; set; }
        [DataMember] public bool DisplayAlert { get; set; }
        [DataMember] public bool DisplayHeadings { get; set; }
        [DataMember] public bool DisplayWorkbookTabs { get; set; }
        [DataMember] public bool DisplayFormulaBar { get; set; }
        [DataMember] public bool DisplayStatusBar { get; set; }
        [DataMember] public bool DisplayFreezePane { get; set; }
        [DataMember] public int FolderNameSpace { get; set; }
        [DataMember] public string Token { get; set; }
        [DataMember] public bool DisableLoginMAF { get; set; }
        [DataMember] public bool DisableASDK { get; set; }
        [DataMember] public bool DisableControlImage { get; set; }
        [DataMember] public long LimitBytes { get; set; }
        [DataMember] public int WfId { get; set; }
        [DataMember] public bool UseDBFilterCondition { get; set; }
        [DataMember] public string ConditionDBFilterInfo { get; set; }
        /// <summary>The filter indexes (comma separated) the export dialog leaves out.</summary>
        [DataMember] public string ExportRemoveFilterIndex { get; set; }

        /// <summary>Whether the session has logged in to the server (this process only).</summary>
        [IgnoreDataMember, JsonIgnore] public bool IsLogin { get; set; }

        /// <summary>The window that owns the dialogs of this session (this process only).</summary>
        [IgnoreDataMember, JsonIgnore] public System.Windows.Forms.IWin32Window DialogOwner { get; set; }

        /// <summary>The folder of this session's temporary files (WorkPath, else the system's).</summary>
        [IgnoreDataMember, JsonIgnore]
        public string TempPath
        {
            get { return string.IsNullOrEmpty(WorkPath) ? Path.GetTempPath() : WorkPath; }
        }
        [DataMember] public bool IsSchedulerMode { get; set; }
        [DataMember] public int DisableFeature { get; set; }
        [DataMember] public int EnableFeature { get; set; }
        [DataMember] public string DefaultFont { get; set; }
        [DataMember] public int StreamOption { get; set; }
        [DataMember] public bool UseSecurityReqeust { get; set; }
        [DataMember] public int InListLimitCount { get; set; }
        [DataMember] public bool IsVirtualized { get; set; }
        [DataMember] public int HwndHost { get; set; }
        [DataMember] public bool IsCommonModuleLoad { get; set; }
        [DataMember] public bool IsStyleModuleLoad { get; set; }
        [DataMember] public string RefreshBeforeURL { get; set; }
        [DataMember] public int ReportCacheOption { get; set; }
        [DataMember] public bool EnableProxy { get; set; }
        [DataMember] public string ControlMargin { get; set; }
        [DataMember] public string ControlSize { get; set; }
        [DataMember] public string ConditionPoupURL { get; set; }
        [DataMember] public bool UseAddinDesigner { get; set; }
        [DataMember] public bool UseOutOfProcessExecute { get; set; }
        [DataMember] public bool ReadOnly { get; set; }
        [DataMember] public bool EnableCloseRecordset { get; set; }
        [DataMember] public string CookieString { get; set; }
        [DataMember] public int SchemaType { get; set; }
        [DataMember] public bool PivotDrillToDetail { get; set; }
        [DataMember] public int DefaultVariableType { get; set; }
        [DataMember] public bool SupportBlankValue { get; set; }
        [DataMember] public int SaveAsMethod { get; set; }
        [DataMember] public string ParamEx { get; set; }
        [DataMember] public bool IsDialogPopup { get; set; }
        [DataMember] public bool IsClicked { get; set; }
        [DataMember] public string OrgPath { get; set; }
        [DataMember] public bool IsStandAloneMode { get; set; }
        [DataMember] public int MAFVersion { get; set; }
        [DataMember] public string AppName { get; set; }
        [DataMember] public int ServicePort { get; set; }
        [DataMember] public bool UseDirectExcelKill { get; set; }
        [DataMember] public bool DisableXLOpenFirstMove { get; set; }
        [DataMember] public bool UseGeneralXLAddin { get; set; }
        [DataMember] public string DefaultExcelRect { get; set; }
        [DataMember] public bool UsePortalMenu { get; set; }
        [DataMember] public bool IsOpening { get; set; }
        [DataMember] public bool UseHTMLFileDialog { get; set; }
        [DataMember] public string SkinUrl { get; set; }
        [DataMember] public string InitUrl { get; set; }
        [DataMember] public string VariableStrings { get; set; }
        [DataMember] public int ViewerSessionTimeOut { get; set; }
        [DataMember] public string TITLE_BACK_COLOR { get; set; }
        [DataMember] public int TITLE_HEIGHT { get; set; }
        [DataMember] public int TITLE_FONT_SIZE { get; set; }
        [DataMember] public string TITLE_FONT_COLOR { get; set; }
        [DataMember] public string TITLE_ICON_PATH { get; set; }
        [DataMember] public int TITLE_BTN_SIZE { get; set; }
        [DataMember] public string TITLE_BTN_COLOR { get; set; }
        [DataMember] public string UserRoll { get; set; }
        [DataMember] public string LanguageList { get; set; }
        [DataMember] public bool IsPopUpMode { get; set; }
        [DataMember] public int ParentPID { get; set; }
        [DataMember] public bool UseEPA { get; set; }
        [DataMember] public bool UseUibot { get; set; }
        [DataMember] public bool UseDBUploadPlan { get; set; }
        [DataMember] public bool UseWorkFlow { get; set; }
        [DataMember] public int LanguageIndex { get; set; }
        [DataMember] public bool BeforehandLoad { get; set; }
        [DataMember] public bool ReUseMetaLayout { get; set; }
        [DataMember] public string PortalTabStripPlacement { get; set; }
        [DataMember] public int PortalTabCount { get; set; }
        [DataMember] public bool UseAutoAddTab { get; set; }
        [DataMember] public string ExportFileExt { get; set; }
        [DataMember] public bool META_VIEW_USED { get; set; }
        [DataMember] public bool NEW_META_OPEN { get; set; }
        [DataMember] public bool CanvasReportReUse { get; set; }
        [DataMember] public string CommandArgXML { get; set; }
        [DataMember] public bool HideMenuPortalPopup { get; set; }
        [DataMember] public bool HideLeftMenu { get; set; }
        [DataMember] public bool DisableMetaServer { get; set; }
        [DataMember] public string InitReportCode { get; set; }
        [DataMember] public string InitReportName { get; set; }
        [DataMember] public bool EnableDesignerExcute { get; set; }
        [DataMember] public bool ExcelModuleRunningCheck { get; set; }
        [DataMember] public string DetailSearchURL { get; set; }
        [DataMember] public bool UsePrintPreview { get; set; }
        [DataMember] public bool UseReportCache { get; set; }
        [DataMember] public bool UseUrlOpenIEPopup { get; set; }
        [DataMember] public bool UseStartScreenSetting { get; set; }
        [DataMember] public string RemoveAddinList { get; set; }
        [DataMember] public bool HideSaveAsButton { get; set; }
        [DataMember] public bool IsIGridMode { get; set; }
        [DataMember] public bool isNewIGridReport { get; set; }
        [DataMember] public string iGridCode { get; set; }
        [DataMember] public bool DisableVisibleSetting { get; set; }
        [DataMember] public bool AfterOpenRefresh { get; set; }
        [DataMember] public bool UseBdn { get; set; }
        [DataMember] public int PRIVACY_OPTION { get; set; }
        [DataMember] public string PRIVACY_URL { get; set; }
        [DataMember] public int PRIVACY_WINDOW_WIDTH { get; set; }
        [DataMember] public int PRIVACY_WINDOW_HEIGHT { get; set; }
        [DataMember] public bool IsRibbonMenuStringEng { get; set; }
        [DataMember] public bool ShowConditionViewerScrollBar { get; set; }
        [DataMember] public string MetaViewUrl { get; set; }
        [DataMember] public bool ForceSimpleSSO { get; set; }
        [DataMember] public bool DisableAutoRefresh { get; set; }
        [DataMember] public string iPortalIconPath { get; set; }
        [DataMember] public int CalculatorTimeout { get; set; }
        [DataMember] public int ExportDialogMethod { get; set; }
        [DataMember] public bool CaptureScreen { get; set; }
        [DataMember] public bool DisplayStatusMessageBar { get; set; }
        [DataMember] public enAUDDesignerType AUDDesignerType { get; set; }
        [DataMember] public bool PortalMaxCountCheckByPass { get; set; }
        [DataMember] public bool DisableReportTitleMenu { get; set; }
        [DataMember] public bool HidePrevSheetConditionControl { get; set; }
        [DataMember] public bool UsePortalTab { get; set; }
        [DataMember] public bool UseExcelHook { get; set; }
        [DataMember] public bool IsSchedulerWorker { get; set; }
        [DataMember] public int CalendarWeeklyDefineDay { get; set; }
        [DataMember] public bool UseMTXService { get; set; }
        [DataMember] public string DataSetURL { get; set; }
        [DataMember] public int ReportAuthority { get; set; }
        [DataMember] public string ModuleViewerURL { get; set; }
        [DataMember] public string iPortalPopupOption { get; set; }
        [DataMember] public string GlobalParamPath { get; set; }
        [DataMember] public string SheetProtectPassword { get; set; }
        [DataMember] public string ExportFileFilter { get; set; }
        /// <summary>Copies every serialised value of source onto target.</summary>
        public static void CopyValue(MatrixProperty source, MatrixProperty target)
        {
            foreach (PropertyInfo pi in typeof(MatrixProperty).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!pi.CanRead || !pi.CanWrite || pi.GetCustomAttributes(typeof(DataMemberAttribute), true).Length == 0) continue;
                pi.SetValue(target, pi.GetValue(source, null), null);
            }
            target.Variables = new Dictionary<string, ParamItem>(source.Variables);
            target.LanguageTable = new Dictionary<string, string>(source.LanguageTable);
        }

        /// <summary>A server connection set up with this session's URLs and options.</summary>
        public DataSourceBase GetConnection(string connID)
        {
            DataSourceBase conn = DataSourceFactory.getConnection(ServerURL);
            conn.ServerURL = ServerURL;
            conn.UploadURL = UploadURL;
            conn.UserCode = UserCode;
            conn.RepositoryDBType = (IXRIRIA.ZENRELIO.Core.enDBType)RepositoryDBType;
            conn.StreamOption = StreamOption;
            conn.EnableProxy = EnableProxy;
            conn.UseSecurityReqeust = UseSecurityReqeust;
            conn.CookieString = CookieString;
            conn.ParamEx = ParamEx;
            return conn;
        }

        /// <summary>A server connection of this session (no connection id).</summary>
        public DataSourceBase GetConnection()
        {
            return GetConnection("");
        }

        public object GetMatrixConnection()
        {
            return GetConnection("");
        }

        public string GetDownoadURL(string reportCode)
        {
            return string.Format("{0}?resourceno={1}", DownloadURL, HttpUtility.UrlEncode(reportCode));
        }

        /// <summary>The download URL of a report with the log entry the server writes for it.</summary>
        public string GetDownoadURLEx(string reportCode, string prefix, IXRIRIA.ZENRELIO.Core.enLogType logType, string reportName, string description)
        {
            return string.Format("{0}&logtype={1}&prefix={2}&reportname={3}&desc={4}", GetDownoadURL(reportCode), (int)logType,
                HttpUtility.UrlEncode(prefix ?? ""), HttpUtility.UrlEncode(reportName ?? ""), HttpUtility.UrlEncode(description ?? ""));
        }

        /// <summary>A path in WorkPath for filename with the extension fileExt (a dot is added when missing).</summary>
        public string GetTempFilename(string filename, string fileExt)
        {
            if (!string.IsNullOrEmpty(fileExt) && !fileExt.StartsWith(".")) fileExt = "." + fileExt;
            string folder = TempPath;
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            return Path.Combine(folder, Path.GetFileNameWithoutExtension(filename) + fileExt);
        }

        /// <summary>A path in TempPath for filename, with its own extension.</summary>
        public string GetTempFilename(string filename)
        {
            return GetTempFilename(filename, Path.GetExtension(filename));
        }

        /// <summary>
        /// A new temporary file for filename in TempPath (a time stamp keeps it apart from a file the
        /// book still holds open); DeleteTempFile removes it.
        /// </summary>
        public string GetTempFilenameEx(string filename, string fileExt)
        {
            string file = GetTempFilename(string.Format("{0}_{1}", Path.GetFileNameWithoutExtension(filename), DateTime.Now.ToString("yyyyMMddHHmmssfff")), fileExt);
            _tempFiles.Add(file);
            return file;
        }

        /// <summary>Deletes the temporary files GetTempFilenameEx handed out (a file still in use stays).</summary>
        public void DeleteTempFile()
        {
            foreach (string file in _tempFiles.ToArray())
            {
                try
                {
                    if (File.Exists(file)) File.Delete(file);
                    _tempFiles.Remove(file);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>The export file in folder for bookName with the extension fileExt; " (n)" is added while the name is taken.</summary>
        public string GetExpFilename(string folder, string bookName, string fileExt)
        {
            if (!string.IsNullOrEmpty(fileExt) && !fileExt.StartsWith(".")) fileExt = "." + fileExt;
            string file = Path.Combine(folder, bookName + fileExt);
            for (int i = 1; File.Exists(file); i++)
                file = Path.Combine(folder, string.Format("{0} ({1}){2}", bookName, i, fileExt));
            return file;
        }

        /// <summary>The name of a book as the workbook is named: the file name without its folder.</summary>
        public string GetBookName(string name)
        {
            return string.IsNullOrEmpty(name) ? name : Path.GetFileName(name);
        }

        /// <summary>The book name with the session's file extension (FileExt) when it has none.</summary>
        public string GetBookFullName(string name)
        {
            string book = GetBookName(name);
            if (!string.IsNullOrEmpty(book) && string.IsNullOrEmpty(Path.GetExtension(book)) && !string.IsNullOrEmpty(FileExt))
                book += FileExt.StartsWith(".") ? FileExt : "." + FileExt;
            return book;
        }

        /// <summary>The module code of the session's report files (D0 for .mtz, M0, MW; D0 by default).</summary>
        public string GetModuleCode()
        {
            return IXRIRIA.ZENRELIO.Core.Shell.ShellItem.GetModuleCodeFromFileExtention(FileExt ?? "", "D0");
        }

        public bool IsEnableFeature(enEnableFeature feature)
        {
            return 0 != (EnableFeature & (int)feature);
        }

        public bool IsDisableFeature(enDisableFeature feature)
        {
            return 0 != (DisableFeature & (int)feature);
        }

        /// <summary>Takes every value of a serialised property (JSON, or JSON in Base64 as the portal passes it).</summary>
        public void Deserialize(string text)
        {
            string json = text.TrimStart();
            if (!json.StartsWith("{")) json = Encoding.UTF8.GetString(Convert.FromBase64String(json));
            CopyValue(JsonConvert.DeserializeObject<MatrixProperty>(json), this);
        }

        /// <summary>Reads the last login (user, server, auto login) kept in the registry; at start-up also its language.</summary>
        public void ReadRegistryInfo(bool isStartup)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryKeyPath))
            {
                if (key == null) return;
                UserCode = Convert.ToString(key.GetValue("UserCode", UserCode));
                BaseURL = Convert.ToString(key.GetValue("BaseURL", BaseURL));
                IsAutoLogin = Convert.ToBoolean(key.GetValue("IsAutoLogin", IsAutoLogin));
                if (isStartup) LanguageCode = Convert.ToString(key.GetValue("LanguageCode", LanguageCode));
            }
        }

        /// <summary>Keeps the login (user, server, auto login, language) in the registry for the next start.</summary>
        public void WriteRegistryInfo()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
            {
                key.SetValue("UserCode", UserCode ?? "");
                key.SetValue("BaseURL", BaseURL ?? "");
                key.SetValue("IsAutoLogin", IsAutoLogin.ToString());
                key.SetValue("LanguageCode", LanguageCode ?? "");
            }
        }

        /// <summary>The book name without the extension of a MATRIX or Excel file.</summary>
        public string GetBookNameWithoutExtention(string name)
        {
            if (string.IsNullOrEmpty(name)) return name;
            string ext = Path.GetExtension(name).ToLower();
            if (ext == ".mtz" || ext == ".mtzb" || ext == ".xlsx" || ext == ".xls" || ext == ".xlsm" || (!string.IsNullOrEmpty(FileExt) && ext == FileExt.ToLower()))
                return Path.GetFileNameWithoutExtension(name);
            return name;
        }

        public void SetResourceString(string key, string value)
        {
            _resourceStrings[key] = value;
        }

        /// <summary>The resource strings as key, colSep, value, joined by rowSep.</summary>
        public string GetResourceStrings(string rowSep, string colSep)
        {
            return string.Join(rowSep, _resourceStrings.Select(x => x.Key + colSep + x.Value));
        }

        public void SetVariable(string name, string value)
        {
            SetVariable(name, value, true);
        }

        public void SetVariable(string name, string value, bool isGlobal)
        {
            ParamItem item;
            if (Variables.TryGetValue(name, out item)) item.Value = value;
            else Variables[name] = new ParamItem { Key = name, Value = value, IsGlobal = isGlobal };
        }

        /// <summary>The value of a variable ("" when it is not set).</summary>
        public string GetVariable(string name)
        {
            ParamItem item;
            return Variables.TryGetValue(name, out item) ? item.Value : "";
        }

        public void RemoveVariable(string name)
        {
            Variables.Remove(name);
        }

        /// <summary>Drops the control variables of the last book; the global ones stay.</summary>
        public void SetVariableInitialize()
        {
            foreach (string name in Variables.Where(x => !x.Value.IsGlobal).Select(x => x.Key).ToList())
                Variables.Remove(name);
        }

        public string GetVariablesXML()
        {
            return SerializationHelper.SerializeToString<List<ParamItem>>(Variables.Values.ToList());
        }

        public void SetVariables(string xml)
        {
            Variables.Clear();
            if (string.IsNullOrEmpty(xml)) return;
            foreach (ParamItem item in SerializationHelper.DeserializeFromString<List<ParamItem>>(xml))
                Variables[item.Key] = item;
        }

        public string GetLanguageTableXML()
        {
            return SerializationHelper.SerializeToString<List<ParamItem>>(LanguageTable.Select(x => new ParamItem { Key = x.Key, Value = x.Value }).ToList());
        }

        /// <summary>The same as SetLanguageTable (the name the VBA API uses).</summary>
        public void SetLanguageTables(string xml)
        {
            SetLanguageTable(xml);
        }

        public void SetLanguageTable(string xml)
        {
            LanguageTable.Clear();
            if (string.IsNullOrEmpty(xml)) return;
            foreach (ParamItem item in SerializationHelper.DeserializeFromString<List<ParamItem>>(xml))
                LanguageTable[item.Key] = item.Value;
        }
    }
}
