using System.Diagnostics;

namespace IxriRia.ComLib
{
    /// <summary>
    /// 해당 classname 안에 모든 값들이 설정되어 있어야 한다.
    /// </summary>
    public enum enDebugType
    {
        /// <summary>
        /// env is 0, so it is the default value.
        /// </summary>
        env = 0,
        Performance = 1,
        Error = 2,
        Debug = 3,
        SQL = 4
    }
}
