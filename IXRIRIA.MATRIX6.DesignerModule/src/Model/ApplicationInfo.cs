/*
 * Holds serializable facts about a host application (type, service type, version, window handle
 * and process id) and reports whether its version counts as SDI.
 */
using System;
using IXRIRIA.MATRIX6.DesignerModule.Interface;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    [Serializable]
    public class ApplicationInfo : IApplicationInfo
    {
        public enAppType AppType { get; set; }
        public enServiceType ServiceType { get; set; }
        public int Version { get; set; }
        public int MatrixVersion { get; set; }
        public int hWnd { get; set; }

        public uint ProcessID { get; set; }

        public bool IsSDIVersion()
        {
            bool ret = false;

            // A Version of 15 or more gives true; for example 14 gives false, while 15 and 16 give
            // true.
            if (!(15 > Version)) ret = true;

            return ret;
        }
    }
}
