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
}
