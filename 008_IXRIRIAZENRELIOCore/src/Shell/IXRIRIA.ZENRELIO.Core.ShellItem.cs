using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.ZENRELIO.Data.Entity;

namespace IXRIRIA.ZENRELIO.Core.Shell
{
    /// <summary>
    /// All lock details are kept as plain strings, the date included.
    /// </summary>
    public class FileLockInfo {
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public string IPAddress { get; set; }
        public string LockDate { get; set; }
    }
    public class ShellItem : INotifyPropertyChanged, IDisposable {
        private string _name;
        private string _typeName;
        private ShellItemCollection _childs;

        /// <summary>
        /// Gets or sets the (unique) ID of the item.
        /// </summary>
        public string Code { get; set;}
        
        /// <summary>
        /// Returns a string that represents the current object
        /// </summary>
        /// <returns>
        /// A string that represents the current object which is used to associate this object 
        /// with extended message binders.
        /// </returns>
        public override string ToString()
        {
            // The key is Code followed by Name. For example, Code "F01" and Name "a.mtz" give
            // "F01a.mtz". A null Code with an empty Name gives null.
            string key = this.Code;
            if (!string.IsNullOrEmpty(this.Name))
                key += this.Name;

            return key;
        }
        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; RaisePropertyChanged("Name"); } }
        
        /// <summary>
        /// Gets or sets the full path name of the item.
        /// </summary>
        public string FullName { get; set; }
        
        /// <summary>
        /// Gets or sets the description of the item.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// Gets or sets the owner ID of the item.
        /// </summary>
        public string OwnerCode { get; set; }
        
        /// <summary>
        /// Gets or sets the owner name of the item.
        /// </summary>
        public string OwnerName { get; set; }
        
        /// <summary>
        /// Gets or sets the creating date of the item.
        /// </summary>
        public DateTime CreateDate { get; set; }
        
        /// <summary>
        /// Gets or sets the modify date of the item.
        /// </summary>
        public DateTime ModifyDate { get; set; }

        /// <summary>
        /// Gets or sets the last access date of the item.
        /// </summary>
        public DateTime AccessDate { get; set; } 

        /// <summary>
        /// Gets or sets the file bytes size of the item.
        /// </summary>
        public long Size { get; set;}    //File Bytes Size
        /// <summary>
        /// Gets or sets the current user authority of the item.
        /// </summary>
        public int Authority{get;set;}  //Authority Flag
        /// <summary>
        /// Gets or sets the server folder name that is physically used to store the item.
        /// </summary>
        public string ServerFolderName { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance can be deleted.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can be deleted; otherwise, <c>false</c>.
        /// </value>
        public bool CanBeDeleted { get; set; }
        /// <summary>
        /// Gets or sets the parent item.
        /// </summary>
        public ShellItem Parent { get; set; }

        /// <summary>
        /// Gets or sets the lock info of the item.
        /// </summary>
        public FileLockInfo LockInfo { get; set; }
        /// <summary>
        /// Gets or sets the filter type of the item.
        /// </summary>
        public enAuthorityType AuthorityFilter { get; set; }
        /// <summary>
        /// Gets or sets the full path that is physically used to store the item.
        /// </summary>
        public string FullPath { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance is page locked.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is locked; otherwise, <c>false</c>.
        /// </value>
        public bool IsLock { get; set; }
        /// <summary>
        /// Gets a value indicating whether [is read lock].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is read lock]; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadLock
        {
            // True when the read flag is absent from Authority.
            get
            {
                bool ret = false;
                try
                {
                    var auth = enAuthorityType.authRead;
                    ret = !this.IsExistAuthority(auth);
                }
                catch (Exception)
                {
                }
                return ret;
            }
        }

        /// <summary>
        /// The flag is cast to byte, so only its low eight bits are tested. For example, Authority
        /// 0x05 with flag 0x04 gives true, and with flag 0x02 gives false.
        /// </summary>
        public bool IsExistAuthority(enAuthorityType checkAuthority)
        {
            bool ret = false;
            if (0x00 < (this.Authority & (byte)checkAuthority))
                ret = true;
            return ret;
        }
        /// <summary>
        /// Gets or sets the parent item code.
        /// </summary>
        public string ParentCode { get; set; }
        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        public enResourceType ItemType { get; set; }
        /// <summary>
        /// Gets or sets the path of the icon image file (16x16).
        /// </summary>
        public string ImagePath { get; set; }
        /// <summary>
        /// Gets or sets the path of the icon image file (32x32).
        /// </summary>
        public string ImagePath32 { get; set; }
        /// <summary>
        /// Gets or sets the type name of the item.
        /// </summary>
        public string TypeName
        { 
            // Setting TypeName also resets Extention. An unknown module code sets it to an empty
            // string.
            get{return _typeName;}

            set
            {
                _typeName = value;
                this.Extention = GetFileExtentionFromModuleCode(_typeName);
            }
        }

        /// <summary>
        /// Gets or sets the extention of the item.
        /// </summary>
        public string Extention { get; set; }

        /// <summary>
        /// Get the name sort order in TreeView which has an own CollectionView objects.
        /// </summary>
        public string NameSortOrder 
        {
            // The prefix makes folders sort before files and then by name. A folder "b" becomes
            // "0b" and sorts ahead of a file "a", which becomes "1a".
            get
            {
                string sortOrder;
                if (this.ItemType == enResourceType.resFolder)
                    sortOrder = string.Format("0{0}", Name);
                else
                    sortOrder = string.Format("1{0}", Name);

                return sortOrder;
            }
        }
        /// <summary>
        /// Gets or sets the childs of the item.
        /// </summary>
        public ShellItemCollection Childs { get { return _childs; } set { _childs = value; } }
        /// <summary>
        /// Gets or sets the stream of the opening file.
        /// </summary>
        public Stream FileStream { get; set; }
        /// <summary>
        /// Gets or sets the RequestArgs of the item.
        /// </summary>
        public RequestArgs Request { get; set; }
        /// <summary>
        /// Gets or sets the file attributes.
        /// </summary>
        public uint Attributes { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is new (While adding).
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </value>
        public bool IsNew { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is downloadable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is downloadable; otherwise, <c>false</c>.
        /// </value>
        public bool IsDownloadable { get; set; }

        public void RaisePropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #region "INotifyPropertyChanged"
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Unlike FolderFileItem, exceptions from handlers propagate to the setter that raised the
        /// event.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }
        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="ShellItem"/> class.
        /// </summary>
        public ShellItem()
        {
            AuthorityFilter=enAuthorityType.authNone;
            // Childs is never null after construction, which Dispose and ShellItemCollection.Add
            // rely on.
            Childs = new ShellItemCollection();

        }

        
        public ShellItem(string code, string name):this()
        {
            Code=code;
            Name=name;
        }

        public void Dispose()
        {
            if (this.FileStream != null)
            {
                try
                {
                    // The stream is closed before deletion, because Windows refuses to delete a
                    // file that is still open.
                    this.FileStream.Close();

                    //  Stream が FileStream だった場合、一時ファイルとして利用しているので、
                    //  一時ファイルを削除する。
                    if (this.FileStream is FileStream)
                    {
                        FileStream fstream = (FileStream)this.FileStream;
                        File.Delete(fstream.Name);
                    }

                    this.FileStream.Dispose();
                }
                catch (Exception ex)
                {
                    // Failures are logged and never rethrown from Dispose.
                    MTXTrace.WriteLog(@"i-MATRIX", MTXTrace.enDebugType.ERR, ex.ToString());
                }
            }

            try
            {
                // Children are only detached from the collection, not disposed, so their streams
                // stay open.
                if (0 < this.Childs.Count)
                {
                    this.Childs.Clear();
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Determines whether [is search item] [the specified search text].
        /// </summary>
        /// <param name="searchText">The search text.</param>
        /// <returns>
        /// 	<c>true</c> if [is search item] [the specified search text]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSearchItem(string searchText)
        {
            //  検索一致するものあり
            bool result = false;
            //  ファイル名
            if (IsContainValue(this.Name,searchText))
                result = true;
            //  説明
            else if (IsContainValue(this.Description,searchText))
                result = true;
            //  所有者
            else if(IsContainValue(this.OwnerName,searchText))
                result = true;

            return result;
        }

        /// <summary>
        /// A null or empty value never matches. An empty search text matches any non-empty value,
        /// since IndexOf returns 0 for it. The comparison ignores case.
        /// </summary>
        private static bool IsContainValue(string value,string text)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(value))
            {
                if(!(value.IndexOf(text, StringComparison.OrdinalIgnoreCase)<0))
                    ret=true;
            }
            return ret;
        }
        
        /// <summary>
        /// Copies the value.
        /// </summary>
        /// <param name="src">The source.</param>
        /// <param name="dest">The dest.</param>
        public static void CopyValue(ShellItem src, ShellItem dest)
        {
            dest.Size = src.Size;
            dest.CreateDate = src.CreateDate;
            dest.ModifyDate = src.ModifyDate;
            dest.FileStream = src.FileStream;
            dest.Authority = src.Authority;
        }

        /// <summary>
        /// Gets the module code from file extention.
        /// </summary>
        /// <param name="fileExt">The file EXT.</param>
        /// <param name="defaultModule">The default module.</param>
        /// <returns></returns>
        public static string GetModuleCodeFromFileExtention(string fileExt, string defaultModule)
        {
            //  ファイルの拡張子から、モジュールを判定し、モジュールCodeを返す。
            string moduleCode = defaultModule;

            // Matching ignores case and expects the leading dot, e.g. ".MTZ" gives "D0". Any other
            // extension returns defaultModule. A null fileExt throws.
            switch (fileExt.ToLower())
            {
                case ".mtw":
                    moduleCode = "MW";
                    break;
                case ".mtz":
                    moduleCode = "D0";  //MatrixModule
                    break;
                case ".mtmz":
                    moduleCode = "M0";  //Maker
                    break;
            }
            return moduleCode;
        }

        public static enResourceType GetFileTypeFromExtention(string fileExt)
        {
            //  ファイルの拡張子から、ファイルタイプを判定し返す。
            enResourceType fileType = enResourceType.resFile;

            // Unknown extensions fall back to resFile. Keep this mapping in step with
            // GetModuleCodeFromFileExtention.
            switch (fileExt.ToLower())
            {
                case ".mtw":
                    fileType = enResourceType.resMTW;
                    break;
                case ".mtz":
                    fileType = enResourceType.resMTX;
                    break;
                case ".mtmz":
                    fileType = enResourceType.resMTM;
                    break;
            }
            return fileType;
        }
        /// <summary>
        /// Gets the file extention from module code.
        /// </summary>
        /// <param name="moduleCode">The module code.</param>
        /// <returns></returns>
        public static string GetFileExtentionFromModuleCode(string moduleCode)
        {
            string fileExtention = "";
            // Module codes match case-sensitively. They must mirror
            // GetModuleCodeFromFileExtention: "D0" is ".mtz", "M0" is ".mtmz" and "MW" is ".mtw".
            switch (moduleCode)
            {
                case "D0":
                    fileExtention = ".mtz";
                    break;
                case "M0":
                    fileExtention = ".mtmz";
                    break;
                case "MW":
                    fileExtention = ".mtw";
                    break;
            }
            return fileExtention;
        }
        /// <summary>
        /// Gets the type of the item from module code.
        /// </summary>
        /// <param name="moduleCode">The module code.</param>
        /// <returns></returns>
        public static enResourceType GetItemTypeFromModuleCode(string moduleCode)
        {
            // Unknown or null module codes fall back to resFile.
            enResourceType itemType = enResourceType.resFile;
            switch (moduleCode)
            {
                case "D0":
                    itemType = enResourceType.resMTX;
                    break;
                case "M0":
                    itemType = enResourceType.resMTM;
                    break;
                case "MW":
                    itemType = enResourceType.resMTW;
                    break;
            }
            return itemType;
        }
    }
}
