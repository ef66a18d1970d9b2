/*
 * Defines a flag set of access rights and ShellItem, a mutable record for a file-system or server
 * entry that carries owner, dates, size, authority bits, lock state, an optional stream and a
 * child collection. Authority is an int read against enAuthorityType bits to derive rights such as
 * IsReadLock. Setting TypeName recomputes Extention through the static module-code table, and the
 * remaining static methods translate between file extensions, module codes and enResourceType.
 * Dispose closes and may delete the attached stream's file, then empties the children, and
 * IsSearchItem supports case-insensitive filtering by name, description or owner.
 */
using System;


using IXRIRIA.ZENRELIO.Core.Data;
using System.ComponentModel;
using System.IO;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.ZENRELIO.Core.Shell
{
    /// <summary>
    /// Each named value is a distinct bit so rights can be OR-ed together in ShellItem.Authority
    /// and tested individually with IsExistAuthority.
    /// </summary>
    public enum enAuthorityType
    {
        authNone  =    0x00,
        authRead  =    0x01,
        authWrite =    0x02,
        authDelete=    0x04,
        authExecute=   0x08,
        authFolderPermission    =  0x10,
        /// <summary>
        /// 로컬 파일 경로 수정용
        /// </summary>
        authLocalUpdate          =  0x20,
        authAutoCADIntegrityRefreshDelete=  0x40,
        /// <summary>
        /// 저장/불러오기 팝업창 Block 적용
        /// </summary>
        authBlockOpenDialog = 0x80,
        /// <summary>
        /// Local is an alias with the same value as authLocalUpdate (0x20), so both names test the
        /// same bit.
        /// </summary>
        Local = authLocalUpdate,

    }


    /// <summary>
    /// 파일 시스템 정보
    /// </summary>
    public class ShellItem : INotifyPropertyChanged, IDisposable
    {
        #region properties
        public string Code { get; set; }

        /// <summary>
        /// Code and Name are joined with no separator, so Code "A1" and Name "doc" give "A1doc"; a
        /// null Code with a non-empty Name gives just the name.
        /// </summary>
        public override string ToString()
        {
            string rtnText = Code;

            if (string.IsNullOrEmpty(Name) == false)
                rtnText += Name;

            return rtnText;
        } 
        
        private string _name;
        public string Name 
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        
        }

        /// <summary>
        /// 유니코드 문자열
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// 파일/폴더 설명
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 파일/폴더 소유자
        /// </summary>

        public string OwnerCode { get; set; }
        public string OwnerName {get;set;}

        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public DateTime AccessDate { get; set; }
        public long Size { get; set; }

        /// <summary>
        /// Holds the enAuthorityType bits as a plain int; IsExistAuthority reads only its low eight
        /// bits.
        /// </summary>
        public int Authority { get; set; }

        /// <summary>
        /// Server 초기 Folder명
        /// </summary>
        public string ServerFolderName { get; set; }

        public bool CanBeDeleted { get; set; }
        public ShellItem Parent { get; set; }
        /// <summary>
        /// 체험할인에서 잠금 파일 여부
        /// </summary>
        public FileLockInfo LockInfo { get; set; }
        public enAuthorityType AuthorityFilter { get; set; }
        public string FullPath { get; set; }
        public bool IsLock { get; set; }
        /// <summary>
        /// True when the authRead bit is missing: Authority 0x02 (write only) reads as locked,
        /// while 0x03 does not.
        /// </summary>
        public bool IsReadLock
        { 
            get
            {
                bool boReadLock = false;

                try
                {

                    enAuthorityType e = enAuthorityType.authRead;

                    boReadLock = IsExistAuthority(e) == false;

                }
                catch (Exception ex)
                {
                }

                return boReadLock;
            }
        }

        /// <summary>
        /// checkAuthority 권한 여부
        /// </summary>
        public bool IsExistAuthority(enAuthorityType checkAuthority)
        {
            // Both sides are cut to a byte before the AND, so bits above 0x80 in Authority are
            // ignored; for example, Authority 0x100 has no rights here. Passing a combined flag
            // returns true if any one of its bits is set.
            bool boIsExistAuthority = false;

            if (0 < ((byte)Authority & (byte)checkAuthority))
                boIsExistAuthority = true;

            return boIsExistAuthority;
        }  
        

        public string ParentCode { get; set; }
        public enResourceType ItemType { get; set; }

        public string ImagePath { get; set; }
        public string ImagePath32 { get; set; }
        private string _typeName;
        public string TypeName
        { 
            get { return _typeName;}
            // Each assignment overwrites Extention with the mapped extension, which becomes an
            // empty string when the module code is not one of the three mapped codes.
            set { 
                _typeName = value;
                Extention = GetFileExtentionFromModuleCode(_typeName);
            }
        
        }

        /// <summary>
        /// MATRIX7 file extension
        /// </summary>
        public string Extention { get; set; }

        /// <summary>
        /// 폴더가 먼저 정렬, 오름차 순서
        /// </summary>
        public string NameSortOrder
        {
            get
            {
                string rtnValue;
                // A "0" prefix for folders and "1" for everything else makes an ordinal sort list
                // folders first: folder "zeta" becomes "0zeta" and sorts before file "alpha" as
                // "1alpha".
                if (ItemType == enResourceType.resFolder)
                    rtnValue = string.Format("0{0}", Name);
                else
                    rtnValue = string.Format("1{0}", Name);
                return rtnValue;
            }
        }


        private ShellItemCollection _childs;
        public ShellItemCollection Childs
        {
            get { return _childs; }
            set { _childs = value; }
        }

        public System.IO.Stream FileStream { get; set; }
        /// <summary>
        /// 다운로드후 원격 취소, 다시 저장할때 저장정보 요청
        /// </summary>
        public RequestArgs Request { get; set; }
        /// <summary>
        /// 폴더및 파일 권한
        /// </summary>
        public uint Attributes { get; set; }
        /// <summary>
        /// 신규 사용자의 initial 폴더/파일 정보
        /// </summary>
        public bool IsNew { get; set; }
        /// <summary>
        /// 보고서 다운로드 여부
        /// </summary>
        public bool IsDownloadable { get; set; }
        /// <summary>
        /// 보고서에 타이틀 메뉴
        /// </summary>
        public bool DisableReportTitleMenu { get; set; }
        /// <summary>
        /// 열기, 저장후 Refresh
        /// </summary>
        public bool AfterOpenRefresh { get; set; }

        public int ReportAuthority { get; set; }

        /// <summary>
        /// 문서보안 프로그램에서 popup창에 default로 넘겨줌.
        /// </summary>
        public string PopupWindowOption { get; set; }
        #endregion


        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Childs is created here so that Dispose and callers can use the collection without a null
        /// check on a freshly built item.
        /// </summary>
        public ShellItem()
        {
            AuthorityFilter = enAuthorityType.authNone;
            Childs = new ShellItemCollection();
            DisableReportTitleMenu = false;
        }

        public ShellItem(string code, string name)
            : this()
        {
            Code= code;
            Name = name;

        }

        #region IDisposable 멤버

        /// <summary>
        /// Close is called before the type test so the file is no longer held open when File.Delete
        /// runs on its path; any failure is logged and the child cleanup below still happens.
        /// </summary>
        public void Dispose()
        {
            if (FileStream != null)
            {
                try
                {
                    FileStream.Close();

                    if (FileStream is FileStream)
                    {

                        FileStream fs = (FileStream)FileStream;
                        File.Delete(fs.Name);
                    }

                    FileStream.Dispose();
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog("i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                }


            }
            try
            {
                // Children are only removed from the collection, not disposed, so their streams
                // stay open unless disposed elsewhere.
                if (Childs.Count > 0)
                {
                    Childs.Clear();
                }
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Fields are checked in order Name, Description, OwnerName and the search stops at the
        /// first match.
        /// </summary>
        public bool IsSearchItem(string searchText)
        {

            bool boFind = false;

            if (IsContainValue(Name, searchText))
                boFind = true;
            else if (IsContainValue(Description, searchText))
                boFind = true;
            else if (IsContainValue(OwnerName, searchText))
                boFind = true;


            return boFind;
        }


        /// <summary>
        /// A null or empty value never matches; an empty text matches any non-empty value because
        /// IndexOf returns 0, and a null text makes IndexOf throw.
        /// </summary>
        static bool IsContainValue(string value,string text)
        {
            bool boFind = false;

            if (string.IsNullOrEmpty(value) == false)
            {

                // The double negative reads as "index is zero or greater", that is, text occurs
                // somewhere in value, ignoring case.
                if (0 > value.IndexOf(text,StringComparison.OrdinalIgnoreCase) == false)
                    boFind = true;
            }

            return boFind;
        }


        /// <summary>
        /// Only size, creation and modify dates, stream and authority are copied; the stream is the
        /// same object, so disposing either item closes it for both.
        /// </summary>
        public static void CopyValue(ShellItem src, ShellItem dest)
        {
            dest.Size = src.Size;
            dest.CreateDate = src.CreateDate;
            dest.ModifyDate = src.ModifyDate;
            dest.FileStream = src.FileStream;
            dest.Authority = src.Authority;
        }

        #region Static functions

        /// <summary>
        /// 확장자명이 .mtw, .mtz, .mtmz 구분하여 뷰어 실행
        /// </summary>
        public static string GetModuleCodeFromFileExtention(string fileExt, string defaultModule)
        {
            string rtnType = defaultModule;
            // Lower-casing first makes ".MTZ" map to "D0" just as ".mtz" does; an unlisted
            // extension returns defaultModule, and a null fileExt throws.
            switch (fileExt.ToLower())
            { 
                case ".mtw":
                    rtnType = "MW";
                    break;
                case ".mtz":
                    rtnType = "D0";
                    break;
                case ".mtmz":
                    rtnType = "M0";
                    break;
            }

            return rtnType;
        }

        public static enResourceType GetFileTypeFromExtention(string fileExt)
        {
            // Any extension not listed falls back to resFile; ".mtz" and ".mtzb" both map to
            // resMTX, and ".mtm" and ".mtmz" both map to resMTM.
            enResourceType rtnType = enResourceType.resFile;
            switch (fileExt.ToLower())
            { 
                case ".mtw":
                    rtnType = enResourceType.resMTW;
                    break;
                case ".mtsd":
                    rtnType = enResourceType.resMTC;
                    break;
                case ".mtz":
                case ".mtzb":
                    rtnType = enResourceType.resMTX;
                    break;
                case ".mtm":
                case ".mtmz":
                    rtnType = enResourceType.resMTM;
                    break;
            }

            return rtnType;
        }

        /// <summary>
        /// Registry MODULETYPE에서 설정
        /// CG02	mx_v6_2d	MATRIX(.mtz)	90	2	M
        /// CG04	mx_v6_view	Viewer(.mtmz)	90	2	M
        /// </summary>
        public static string GetFileExtentionFromModuleCode(string moduleCode)
        {
            string rtn = "";

            // Matching here is case-sensitive, unlike the extension lookups, and only "D0", "M0"
            // and "MW" yield an extension, which is the reverse of GetModuleCodeFromFileExtention;
            // null or other codes give an empty string.
            switch (moduleCode)
            { 
                case "D0":
                    rtn = ".mtz";
                    break;
                case "M0":
                    rtn = ".mtmz";
                    break;
                case "MW":
                    rtn =".mtw";
                    break;
            }

            return rtn;

        }

        /// <summary>
        /// MODOLETYPE에서 설정
        /// </summary>
        public static enResourceType GetItemTypeFromModuleCode(string moduleCode)
        {
            // An unknown code yields resNone, not resFile as in GetFileTypeFromExtention, so
            // callers can tell an unrecognised code from the P0 and Z0 to Z3 codes that are
            // explicitly plain files.
            enResourceType rtnType = enResourceType.resFile;
            switch (moduleCode)
            { 
                case "FL":
                    rtnType = enResourceType.resFolder;
                    break;
                case "D0":
                    rtnType = enResourceType.resMTX;
                    break;
                case "MW":
                    rtnType = enResourceType.resMTW;
                    break;
                case "SD":
                    rtnType = enResourceType.resMTC;
                    break;
                case "P0":
                case "Z0":
                case "Z1":
                case "Z2":
                case "Z3":
                    rtnType = enResourceType.resFile;
                    break;
                case "MV":
                    rtnType = enResourceType.resMTMV;
                    break;
                case "M0":
                    rtnType = enResourceType.resMTM;
                    break;
                case "SX":
                    rtnType = enResourceType.resSX;
                    break;
                case "ST":
                    rtnType = enResourceType.resST;
                    break;
                default:
                    rtnType = enResourceType.resNone;
                    break;
            }

            return rtnType;
        }
        #endregion
    }
}
