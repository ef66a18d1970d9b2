using System;
using System.Diagnostics;

namespace IxriRia.ComLib
{
    /// <summary>
    /// 로그파일의 종류
    /// </summary>
    public enum LogFileType
    {
        /// <summary>
        /// Values start at 1, so 0 is not a named log type.
        /// </summary>
        Exception = 1,
        Debug = 2
    }
}
