using System.Diagnostics;

namespace IXRIRIA.Service.Core.Util
{
    /// <summary>
    /// The process behind a pooled instance, as last read.
    /// </summary>
    public class ProcessInfo
    {
        public Process Process { get; set; }
    }
}
