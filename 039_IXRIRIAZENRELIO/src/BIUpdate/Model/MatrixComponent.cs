/*
 * Holds the install description read from the installer XML. MatrixProperties keeps the global
 * settings and the component list, and MatrixComponent keeps the attributes of one component node.
 * setProValues fills the settings first, and then each component is added through addCommponent.
 * SetTargetPath turns a component's folder index, subfolder and file name into a full local path.
 * It does this through setFullPath, which maps an index to a system folder and stores it in the
 * shared DirFullPath field, so DirFullPath only reflects the last index resolved.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace IXRIRIA.ZENRELIO.BIUpdate.Model
{
    /// <summary>
    /// 최초 설치업데이트 실행에 사용될 xml을 정의 구조를 얻는다.
    /// </summary>
    public class MatrixProperties
    {
        /// <summary>
        /// 기본 설치 폴더( 0,1,2 , dirFullPath ): 이 대신, DefaultDir / DirFullPath 사용 권장
        /// 0 - windows
        /// 1 - win system
        /// 2 - program files
        /// 3 - program files common
        /// 4 - temp
        /// 기본 설치 폴더( dirFullPath ) : 5 개편
        /// 0 - windows
        /// 1 - win system
        /// 2 - program files
        /// 3 - program files common
        /// 5 - desktop
        /// 999 - 현재 드라이브 
        /// </summary>
        public int DefaultDir = 2;
        /// <summary>
        /// Shared result of setFullPath. SetTargetPath and addCommponent both overwrite it, so read
        /// it only right after the call that set it.
        /// </summary>
        public string DirFullPath = "";
        public string DefaultPath = "IXRIRIA";
        /// <summary>
        /// When true, indexes 2 and 3 resolve to the native Program Files folders even in a 64-bit
        /// process. When false, a 64-bit process gets the x86 folders instead.
        /// </summary>
        public bool DefaultDirx64 = false;

        public string Main;
        public string Chkall;
        public List<MatrixComponent> mComList = new List<MatrixComponent>();

        /// <summary>
        /// Keys are looked up case-sensitively by lower-case attribute name, except DefaultDirx64.
        /// A missing main, chkall or defaultpath key makes ToString throw, while a missing
        /// defaultdir gives 0 because Convert.ToInt32 maps null to 0. A null table leaves every
        /// default unchanged.
        /// </summary>
        public void setProValues(System.Collections.Hashtable ht)
        {
            if (ht != null)
            {
                Main = ht["main"].ToString();
                Chkall = ht["chkall"].ToString();
                DefaultDir = Convert.ToInt32(ht["defaultdir"]);
                DefaultPath = ht["defaultpath"].ToString();
                if (ht["DefaultDirx64"] != null)
                    DefaultDirx64 = Convert.ToBoolean(ht["DefaultDirx64"]);
            }
        }

        /// <summary>
        /// Builds TargetPath from Dir, Path and File. Example: Dir 2, Path App\bin and File a.dll,
        /// in a 64-bit process with DefaultDirx64 false. DirFullPath becomes the ProgramFiles(x86)
        /// value, say C:\Program Files (x86), which gives C:\Program Files (x86)\App\bin\a.dll.
        /// </summary>
        public void SetTargetPath(MatrixComponent item)
        {
            string shortPath = "";
            string full = "";

            // Dir 10 ignores the component's own Path and places the file under DefaultPath in the
            // DefaultDir folder. With the defaults this ends in ...\IXRIRIA\a.dll.
            if (item.Dir != 10)
            {
                // An index that setFullPath does not handle leaves DirFullPath as it was, so the
                // path is built on whichever folder was resolved before.
                setFullPath(item.Dir);                
                full = DirFullPath;
                if (item.Path != null)
                    shortPath = Path.Combine(full, item.Path);
                else
                    shortPath = full;
            }
            else
            {
                setFullPath(DefaultDir);
                shortPath = Path.Combine(DirFullPath, DefaultPath);
            }

            string TargetPath = Path.Combine(shortPath, item.File);
            item.TargetPath = TargetPath;
        }

        /// <summary>
        /// Re-resolving DefaultDir leaves DirFullPath at the default folder after each add,
        /// replacing whatever SetTargetPath last stored there.
        /// </summary>
        public void addCommponent(MatrixComponent compmnt)
        {
            mComList.Add(compmnt);
            setFullPath(DefaultDir);
        }

        /// <summary>
        /// Maps a folder index to a path. Indexes other than 0 to 5 and 999 leave DirFullPath
        /// unchanged.
        /// </summary>
        public void setFullPath(int idx)
        {
            switch (idx)
            {
                case 999:
                    // GetPathRoot of the system directory yields just the drive root, such as C:\.
                    DirFullPath = System.IO.Path.GetPathRoot(Environment.SystemDirectory);
                    break;
                case 0:
                    DirFullPath = Environment.ExpandEnvironmentVariables("%SystemRoot%");
                    break;
                case 1:
                    DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    // In a 64-bit process the 32-bit system folder is SysWOW64 under SystemRoot,
                    // while a 32-bit process keeps the System folder.
                    if(IntPtr.Size == 4)
                        DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    else if (IntPtr.Size == 8)
                        DirFullPath = Path.Combine(Environment.ExpandEnvironmentVariables("%SystemRoot%"),"SysWOW64");
                    break;
                case 2:
                    if (DefaultDirx64)
                    {
                        DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    }
                    else
                    {
                        if (IntPtr.Size == 4)
                        {
                            DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                        }
                        else if (IntPtr.Size == 8)
                        {
                            DirFullPath = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                        }
                    }
                    break;
                case 3:
                    if (DefaultDirx64)
                    {
                        DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                    }
                    else
                    {
                        if (IntPtr.Size == 4)
                        {
                            DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        }
                        else if (IntPtr.Size == 8)
                        {
                            DirFullPath = Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles(x86)"), "Common Files");
                        }
                    }
                    break;
                case 4:
                    // Index 4 resolves to the internet cache folder.
                    DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
                    break;
                case 5:
                    DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    break; 
            }
        }
    }

    /// <summary>
    /// 최초 설치 업데이트 에서 사용할 xml의 component 정보를 읽는다.
    /// </summary>
    public class MatrixComponent
    {
        /// <summary>
        /// 웹서버의 경로포함 파일이름
        /// </summary>
        public string SrcFile;

        /// <summary>
        /// 로컬 머신의 경로가 제외된 파일이름
        /// </summary>
        public string File;

        /// <summary>
        /// 버전 2.0.0.1 형식으로 표기된 버전, 없으면 즉시 다운로드
        /// </summary>
        public string Ver;

        /// <summary>
        /// Folder index handed to MatrixProperties.setFullPath. 10 selects the default folder and
        /// path, and an absent dir attribute leaves 0.
        /// </summary>
        public int Dir;

        /// <summary>
        /// 등록됨 - true,false, 미등록시 잘없음
        /// </summary>
        public string Reg;

        /// <summary>
        /// no : 무조건 다운로드, yes : 있으면 다운 로드 안함
        /// </summary>
        public string Path;

        /// <summary>
        /// 마지막 수정일
        /// </summary>
        public string ModifyTime;

        /// <summary>
        /// yes : 명령실행, none : 다운로드
        /// </summary>
        public string Cmd;

        public string Exec;

        /// <summary>
        /// yes 이면, 2단계 실행 완료 후 설치완료됨.
        /// </summary>
        public string NoWait;

        /// <summary>
        /// yes이면 업데이트 완료 후 삭제한다.
        /// </summary>
        public string Del;

        /// <summary>
        /// Filled by MatrixProperties.SetTargetPath, not by SetCompValues.
        /// </summary>
        public string TargetPath;

        /// <summary>
        /// yes이면 공유파일이다.
        /// </summary>
        public string Shared;

        public string Clsid;

        public string HashCode;

        /// <summary>
        /// Copies attributes by exact, case-sensitive name and ignores unknown ones. A non-numeric
        /// dir makes Convert.ToInt32 throw. classname fills Clsid and MD5 fills HashCode.
        /// </summary>
        public void SetCompValues(System.Xml.XmlNode cNode)
        {
            for (int i = 0; i < cNode.Attributes.Count; i++)
            {
                string name = cNode.Attributes[i].Name;
                string value = cNode.Attributes[i].Value;
                if (name == "srcfile")
                    this.SrcFile = value;
                else if (name == "file")
                    this.File = value;
                else if (name == "ver")
                    this.Ver = value;
                else if (name == "dir")
                    this.Dir = Convert.ToInt32(value);
                else if (name == "reg")
                    this.Reg = value;
                else if (name == "path")
                    this.Path = value;
                else if (name == "modifyTime")
                    this.ModifyTime = value;
                else if (name == "cmd")
                    this.Cmd = value;
                else if (name == "exec")
                    this.Exec = value;
                else if (name == "nowait")
                    this.NoWait = value;
                else if (name == "del")
                    this.Del = value;
                else if (name == "shared")
                    this.Shared = value;
                else if (name == "classname")
                    this.Clsid = value;
                else if (name == "MD5")
                    this.HashCode = value;
            }
        }

        public MatrixComponent()
        { 
        }
    }
}
