using System;
using System.Collections.Generic;
using System.ComponentModel;
using iCANVAS.Common;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using iCANVAS.Dialog.Controls.TreeControl;

namespace iCANVAS.Dialog.Biz
{
    /// <summary>
    /// 파일 정보를 표현하는 클래스입니다.
    /// </summary>
    public class ReportNode : INotifyPropertyChanged
    {
        // 부모 Node
        private Node mParentNode;

        // Flyweight Pattern을 사용, 같은 종류의 파일인 경우 파일아이콘이미지 1개만 사용
        internal static Dictionary<string, BitmapSource> IconFiles;

        /// <summary>
        /// 생성자
        /// </summary>
        public ReportNode()
        {
        }

        /// <summary>
        /// 로컬 폴더의 File 정보를 통해서 생성됩니다.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="parent"></param>
        public ReportNode(DirectoryInfo file, DirectoryInfo parent)
        {
            // 폴더타입인 "F0"
            ModuleCode = "F0";

            // 파일의 전체Path
            FileCode = file.FullName;

            // mOldFileName과 mFileName이 같은 파일이름이고 Modified될때 mOldFileName은 변하지않음(나중에 로컬File의 이름을 변경할때 기존파일이름으로 찾기위해)
            mOldFileName = mFileName = file.Name;

            // 파일설명은 없음
            FileDesc = "";

            // 권한정보, 공유에 사용되며 7은 Read, Write, Delete 다 사용가능
            AuthorityNo = 7;

            // 폴더는 용량정보가 없으므로 0
            FileSize = 0;

            // 폴더는 용량정보가 없으므로 없음
            FileSizeText = "";

            // Writer에 대한 정보가 없으므로 Empty
            Writer = "";

            // 만들어진 시간
            WriteDate = file.CreationTime;

            // 만들어진 시간을 string으로 가지고 있음
            WriteDateText = WriteDate.ToString();

            // 수정된 시간
            ModifyDate = file.LastWriteTime;

            // 수정된 시간을 string으로 가지고 있음
            ModifyDateText = ModifyDate.ToString();

            // 파일의 전체 경로
            FullPath = file.FullName;

            // 파일이 위치한 부모폴더의 경로
            ParentFolderCode = parent.FullName;

            // 파일이 위치한 폴더의 경로(extract 된 파일의 Path에 붙여서 임시 로컬파일을 만듬)
            PathFolder = ParentFolderCode;

            // 파일이 위치한 폴더가 어디 NameSpace인지 : iCAL,Local My Computer,iCAL Cloud
            FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
        }


        /// <summary>
        /// 로컬 파일의 정보를 통해서 생성됩니다.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="parent"></param>
        public ReportNode(FileInfo file, DirectoryInfo parent)
        {
            // 파일의 확장자를 파일형태로 가지고 와서 파일형식에 따라 ModuleCode 정함
            ModuleCode = BizFactory.getModuleCode(file.Name);

            // 파일의 전체Path
            FileCode = file.FullName;

            // mOldFileName과 mFileName이 같은 파일이름이고 Modified될때 mOldFileName은 변하지않음(나중에 로컬File의 이름을 변경할때 기존파일이름으로 찾기위해)
            mOldFileName = mFileName = file.Name;

            // 파일설명은 없음
            FileDesc = "";

            // 권한정보, 공유에 사용되며 7은 Read, Write, Delete 다 사용가능
            AuthorityNo = 7;

            // 파일 용량정보
            FileSize = file.Length;

            // 파일 용량정보 0보다 크면 KB단위로 용량정보 표시
            if (FileSize > 0)
                FileSizeText = string.Format("{0:N0}KB", FileSize / 1024.0);
            else
                FileSizeText = string.Format("{0:N0}KB", FileSize);

            // Writer에 대한 정보가 없으므로 Empty
            Writer = "";

            // 만들어진 시간
            WriteDate = file.CreationTime;

            // 만들어진 시간을 string으로 가지고 있음
            WriteDateText = WriteDate.ToString();

            // 수정된 시간
            ModifyDate = file.LastWriteTime;

            // 수정된 시간을 string으로 가지고 있음
            ModifyDateText = ModifyDate.ToString();

            // 파일의 전체 경로
            FullPath = file.FullName;

            // 파일이 위치한 부모폴더의 경로
            ParentFolderCode = parent.FullName;

            // 파일이 위치한 폴더의 경로(extract 된 파일의 Path에 붙여서 임시 로컬파일을 만듬)
            PathFolder = ParentFolderCode;

            // 파일이 위치한 폴더가 어디 NameSpace인지 : iCAL,Local My Computer,iCAL Cloud
            FolderNameSpace = enFolderNameSpace.nsLocalMyComputer;
        }

       

        /// <summary>
        /// DataRow를 가지고 생성됩니다.
        /// </summary>
        /// <param name="drRow"></param>
        public ReportNode(System.Data.DataRow drRow)
        {
            ModuleCode = Utility.ToString(drRow["MODULE_CODE"], "");
            FileCode = Utility.ToString(drRow["FILE_CODE"], "");

            // FILE_NAME의 경우 언어별로 Setting할 수 있는 FILE_NAME_LANG으로 해당되는 언어로 Setting 함
            mFileName = mOldFileName = Utility.ToString(drRow["FILE_NAME_LANG"], "");
            // Writes the backing field directly, so constructing raises no PropertyChanged.
            // FILE_NAME is used only when FILE_NAME_LANG is empty, and OldFileName keeps the
            // FILE_NAME_LANG value either way.
            if (string.IsNullOrEmpty(FileName))
                FileName = Utility.ToString(drRow["FILE_NAME"], "");
            // The language-specific description wins. FILE_DESC is the fallback when it is empty.
            FileDesc = Utility.ToString(drRow["FILE_DESC_LANG"], "");
            if (string.IsNullOrEmpty(FileDesc))
                FileDesc = Utility.ToString(drRow["FILE_DESC"], "");

            AuthorityNo = Utility.ToInt(drRow["AUTH_NO"], 0);

            FileSize = Utility.ToDouble(drRow["FILE_SIZE"], 0);
            // Zero or negative server sizes show blank text, while local files with length 0 show
            // "0KB".
            if (FileSize <= 0)
            {
                FileSizeText = "";
            }
            else
            {
                // Bytes are shown as whole KB with the culture's group separator: 10240 gives
                // "10KB", and 2097152 gives "2,048KB".
                FileSizeText = string.Format("{0:N0}KB", FileSize / 1024);
            }

            // Falls back to OWNER_CODE when no owner name is present.
            Writer = Utility.ToString(drRow["OWNER_NAME"], "");
            if (string.IsNullOrEmpty(Writer))
                Writer = Utility.ToString(drRow["OWNER_CODE"], "");

            try
            {
                WriteDate = Convert.ToDateTime(drRow["CREATE_DATE"]);
                // Dates in or before 1900, including DateTime.MinValue, are shown as blank text,
                // but WriteDate keeps the value for sorting.
                if (WriteDate.Year > 1900)
                {
                    WriteDateText = WriteDate.ToString();
                }
                else
                {
                    WriteDateText = "";
                }
            }
            catch (Exception)
            {
                // When conversion throws, the raw column text is shown and WriteDate stays
                // default(DateTime), so WriteDateSort uses "00010101000000".
                WriteDateText = Utility.ToString(drRow["CREATE_DATE"], "");
            }

            try
            {
                ModifyDate = Convert.ToDateTime(drRow["MODIFY_DATE"]);
                if (ModifyDate.Year > 1900)
                {
                    ModifyDateText = ModifyDate.ToString();
                }
                else
                {
                    ModifyDateText = "";
                }
            }
            catch (Exception)
            {
                // Same fallback as CREATE_DATE: raw text is shown and ModifyDate stays
                // default(DateTime).
                ModifyDateText = Utility.ToString(drRow["MODIFY_DATE"], "");
            }

            FullPath = Utility.ToString(drRow["FILE_FULL_PATH"], "");
            ParentFolderCode = Utility.ToString(drRow["PARENT_FOLDER_CODE"], "");
        }

        /// <summary>
        /// ModuleCode 대한 FileImage입니다. 로컬 폴더의 파일들은 아이콘이 디자인 되지 않으므로 IconFiles에 등록하여 경유없이 바로 Load합니다.
        /// </summary>
        public BitmapSource FileImage
        {
            get
            {
                // ResourceDictionary에 등록된 ModuleCode에 대한 이미지를 가지고 옴,
                // ModuleCode가 "UnKnown"인 경우 파일의 연결 아이콘 또는 기본이미지를 가지고 옴
                if (ModuleCode == "UnKnown")
                {
                    // 파일의 Full Path 정보가 있으면 파일의 확장자를 가지고 오고 IconFiles Dictionary에 이미 해당 확장자가 있으면 그 이미지를 사용
                    try
                    {
                        if (!string.IsNullOrEmpty(FullPath))
                        {
                            // Text after the last dot, lowercased: "C:\Docs\Report.XLSX" gives
                            // "xlsx". With no dot, LastIndexOf returns -1, so the whole lowercased
                            // path becomes the key.
                            string ext = FullPath.Substring(FullPath.LastIndexOf('.') + 1).ToLower();
                            // IconFiles is static and keyed only by extension, so the first file
                            // seen with an extension decides the icon every later node of that
                            // extension shows.
                            if ((IconFiles != null) && IconFiles.ContainsKey(ext))
                            {
                                return IconFiles[ext];
                            }


                            // Any exception here, or an empty FullPath, falls through to the
                            // generic FILE.png below.
                            System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(FullPath);
                            if (icon != null)
                            {
                                System.Drawing.Bitmap img = icon.ToBitmap();
                                IntPtr handle = img.GetHbitmap();
                                // Converts the GDI+ bitmap into a WPF BitmapSource so the binding
                                // can display it.
                                BitmapSource imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

                                if (IconFiles == null)
                                {
                                    IconFiles = new Dictionary<string, BitmapSource>();
                                }
                                IconFiles.Add(ext, imgSource);

                                return imgSource;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    string path = "/iCANVAS.Dialog;component/Images/FILE.png";
                    return new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    // The resource name is built from ModuleCode, so "F0" loads F0.png.
                    string path = "/iCANVAS.Dialog;component/Images/" + ModuleCode + ".png";
                    return new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                }
            }
        }
        
        public string ModuleCode { get; set; }

        public string FileCode { get; set; }

        /// <summary>
        /// Only this setter raises change notification for the name, so UI updates need assignment
        /// through FileName.
        /// </summary>
        public string FileName
        {
            get { return mFileName; }
            set
            {
                mFileName = value;
                NotifyPropertyChanged("FileName");
            }
        }

        private string mFileName { get; set; }

        /// <summary>
        /// "A_" sorts before "B_", so folders (ModuleCode "F0") always come ahead of files under
        /// string ordering: "A_Zeta" precedes "B_Alpha".
        /// </summary>
        public string FileNameSort
        {
            get
            {
                // 폴더는 앞에 A_붙여서 파일보다 먼저 Sort
                if (ModuleCode == "F0")
                {
                    return "A_" + mFileName;
                }
                else
                {
                    return "B_" + mFileName;
                }
            }
        }

        public string WriterSort
        {
            get
            {
                // 폴더는 앞에 A_붙여서 파일보다 먼저 Sort
                if (ModuleCode == "F0")
                {
                    return "A_" + Writer;
                }
                else
                {
                    return "B_" + Writer;
                }
            }
        }

        public string WriteDateSort
        {
            get
            {
                // 폴더는 앞에 A_붙여서 파일보다 먼저 Sort
                if (ModuleCode == "F0")
                {
                    // The fixed 14-digit yyyyMMddHHmmss form makes string order match time order
                    // within each prefix group.
                    return "A_" + WriteDate.ToString("yyyyMMddHHmmss");

                }
                else
                {
                    return "B_" + WriteDate.ToString("yyyyMMddHHmmss");
                }
            }
        }

        public string ModifyDateSort
        {
            get
            {
                // 폴더는 앞에 A_붙여서 파일보다 먼저 Sort
                if (ModuleCode == "F0")
                {
                    return "A_" + ModifyDate.ToString("yyyyMMddHHmmss");
                }
                else
                {
                    return "B_" + ModifyDate.ToString("yyyyMMddHHmmss");
                }
            }
        }

        public string FileDescSort
        {
            get
            {
                // 폴더는 앞에 A_붙여서 파일보다 먼저 Sort
                if (ModuleCode == "F0")
                {
                    return "A_" + FileDesc;
                }
                else
                {
                    return "B_" + FileDesc;
                }
            }
        }
        
        private string mOldFileName { get; set; }

        /// <summary>
        /// Keeps the name captured at construction so the item can still be found after FileName is
        /// changed.
        /// </summary>
        public string OldFileName
        {
            get { return mOldFileName; }
            set
            {
                mOldFileName = value;
            }
        }

        public string FileDesc { get; set; }

        public string ToolTipText
        {
            get
            {
                // Shows the description when present, otherwise the file name.
                return (string.IsNullOrEmpty(FileDesc) ? FileName : FileDesc);
            }
        }
        public int AuthorityNo { get; set; }

        public double FileSize { get; set; }

        public string FileSizeText { get; set; }

        public string Writer { get; set; }

        public DateTime WriteDate { get; set; }

        public string WriteDateText { get; set; }

        public DateTime ModifyDate { get; set; }

        public string ModifyDateText { get; set; }

        public string FullPath { get; set; }

        /// <summary>
        /// 파일이 위치한 부모 폴더 이름
        /// </summary>
        public string ParentFolderCode { get; set; }
        #region UI Control
        /// <summary>
        /// Writer 이름 앞에 붙일 'Author' 단어입니다.
        /// </summary>
        public string WriterLabel
        {
            get
            {
                // Localized text with the English default, followed by " : " as a prefix for the
                // value.
                return ResourceManager.getLanguage("KEY_OWNER_CODE", "Author") + " : ";
            }
        }

        /// <summary>
        /// ModifyDate 이름 앞에 붙일 'Modified' 단어입니다.
        /// </summary>
        public string ModifyDateLabel
        {
            get
            {
                return ResourceManager.getLanguage("KEY_MODIFY_DATE", "Modified") + " : ";
            }
        }

        /// <summary>
        /// FileSize 이름 앞에 붙일 'Size' 단어입니다.
        /// </summary>
        public string FileSizeLabel
        {
            get
            {
                return ResourceManager.getLanguage("KEY_REPORT_SIZE", "Size") + " : ";
            }
        }
        #endregion

        /// <summary>
        /// 부모 폴더의 이름입니다.
        /// </summary>
        public string PathFolder { get; set; }

        /// <summary>
        /// 부모 노드 입니다.
        /// </summary>
        public Node ParentNode
        {
            get { return mParentNode; }
            set
            {
                mParentNode = value;
                // The namespace is inherited only when a non-null parent is assigned. Setting null
                // keeps the previous FolderNameSpace.
                if (mParentNode != null)
                    FolderNameSpace = mParentNode.FolderNameSpace;
            }
        }

        /// <summary>
        /// 현 파일이 로컬 파일인지, iCAL 인지 구분하는 변수입니다.;
        /// </summary>
        public enFolderNameSpace FolderNameSpace { get; set; }

        /// <summary>
        /// 변경되었음을 알리는 이벤트입니다.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }


        /// <summary>
        /// 자원을 해제합니다.
        /// </summary>
        public void Dispose()
        {
            // Releases only the parent reference. FolderNameSpace is left as it was.
            ParentNode = null;
        }
    }
}
