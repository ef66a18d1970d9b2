/*
 * Holds the installer-wide settings and the list of components read from a manifest, and resolves
 * a numeric directory code to an absolute folder path. setProValues copies the settings from an
 * attribute table. addCommponent appends a component and then recomputes DirFullPath from
 * DefaultDir. setFullPath does the mapping from the process bitness and DefaultDirx64. Because
 * DirFullPath is rebuilt from DefaultDir and DefaultDirx64 on each add, setProValues has to run
 * before components are added for the manifest's values to take effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace IXRIRIA.ZENRELIO.BIUpdate.Model
{
    public class MatrixProperties
    {
        public string Main;
        public string Chkall;
        /// <summary>
        /// Defaults to 2, the Program Files case in setFullPath, when no table is applied.
        /// </summary>
        public int DefaultDir = 2;
        /// <summary>
        /// Stays empty until a component is added or setFullPath is called with a mapped code.
        /// </summary>
        public string DirFullPath = "";
        public string DefaultPath = "IXRIRIA";
        public bool DefaultDirx64 = false;
        public List<MatrixComponent> mComList = new List<MatrixComponent>();

        /// <summary>
        /// main, chkall and defaultpath must be present, because a missing key yields null and
        /// ToString on it throws; a missing defaultdir converts to 0. DefaultDirx64 is optional and
        /// must be text that Convert.ToBoolean accepts, such as True or false. A null table leaves
        /// every default in place.
        /// </summary>
        public void setProValues(Hashtable ht)
        {
            if (ht != null)
            {
                this.Main = ht["main"].ToString();
                this.Chkall = ht["chkall"].ToString();
                this.DefaultDir = System.Convert.ToInt32(ht["defaultdir"]);
                this.DefaultPath = ht["defaultpath"].ToString();
                if (ht["DefaultDirx64"] != null)
                    this.DefaultDirx64 = System.Convert.ToBoolean(ht["DefaultDirx64"]);
            }
        }

        public void addCommponent(MatrixComponent compmnt)
        {
            this.mComList.Add(compmnt);
            // Uses DefaultDir, not the added component's Dir, so every add produces the same path.
            this.setFullPath(this.DefaultDir);
        }

        /// <summary>
        /// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one. A code with no case here
        /// leaves DirFullPath unchanged.
        /// </summary>
        public void setFullPath(int idx)
        {
            switch (idx)
            {
                case 999:
                    // For example, with a system directory of C:\Windows\system32 this yields C:\.
                    this.DirFullPath = System.IO.Path.GetPathRoot(Environment.SystemDirectory);
                    break;
                case 0:
                    this.DirFullPath = Environment.ExpandEnvironmentVariables("%SystemRoot%");
                    break;
                case 1:
                    this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    if (IntPtr.Size == 4)
                    {
                        this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    }
                    else if (IntPtr.Size == 8)
                    {
                        // A 64-bit process is pointed at the 32-bit system folder,
                        // %SystemRoot%\SysWOW64.
                        this.DirFullPath = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables("%SystemRoot%"), "SysWOW64");
                    }
                    break;
                case 2:
                    if (DefaultDirx64)
                    {
                        this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    }
                    else
                    {
                        if (IntPtr.Size == 4)
                        {
                            this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                        }
                        else if (IntPtr.Size == 8)
                        {
                            // Without DefaultDirx64, a 64-bit process targets the 32-bit Program
                            // Files folder named by ProgramFiles(x86).
                            this.DirFullPath = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                        }
                    }
                    break;
                case 3:
                    if (DefaultDirx64)
                    {
                        this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                    }
                    else
                    {
                        if (IntPtr.Size == 4)
                        {
                            this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        }
                        else if (IntPtr.Size == 8)
                        {
                            this.DirFullPath = System.IO.Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles(x86)"), "Common Files");
                        }
                    }
                    break;
                case 4:
                    this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
                    break;
                case 5:
                    this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    break;
                case 6:
                    // Reads the machine-level TEMP value, not the current user's.
                    this.DirFullPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);
                    break;
                case 35:
                    this.DirFullPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    break;
            }
        }

    }
}
