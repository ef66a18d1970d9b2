using System;
using System.IO;
using System.Reflection;

namespace IXRIRIA.Trace
{
    public static class FileUtil
    {
        /// <summary>
        /// The folder of this program's assembly (the install folder the checks look in).
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                string path = Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path);
                return Path.GetDirectoryName(path);
            }
        }
    }
}
