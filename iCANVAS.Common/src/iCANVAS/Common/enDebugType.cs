using System;

namespace iCANVAS.Common
{
    /// <summary>
    /// Kind of a LogManager line; the kinds without a case in WriteLog log with an empty kind.
    /// </summary>
    public enum enDebugType
    {
        env = 0,
        Performance,
        Error,
        Debug,
        SQL,
        ServerSQL,
        Info,
        Warning,
    }
}
