using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using IXRIRIA.ZENRELIO.BIUpdate.Common;

namespace IXRIRIA.ZENRELIO.BIUpdate.Util
{
    /// <summary>
    /// Makes an installed file replaceable: clears read-only/hidden/system attributes and grants everyone full control.
    /// </summary>
    public static class FileAuth
    {
        public static void SetFileAttribute(string path)
        {
            File.SetAttributes(path, FileAttributes.Normal);
            try
            {
                FileSecurity security = File.GetAccessControl(path);
                security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(path, security);
            }
            catch (System.Exception ex)
            {
                MTXTrace.WriteLog("BIUpdate", MTXTrace.enDebugType.ERR, ex.ToString());
            }
        }
    }
}
