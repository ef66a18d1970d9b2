/*
 * Debug message categories, and the two parameter types that decide whether SQLParsor quotes a
 * value.
 */
using System;

namespace IxriRia.Meta.Util
{
    public enum enDebugType
    {
        env=0,
        Performance = 1,
        Error = 2,
        Debug = 3,
        SQL = 4
     }
    public enum enQueryParamType
    {
        Numeric=0,
        String=1
    }
}
