/*
 * Lists the kinds of query parameter, with fixed values 0 to 3.
 */
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public enum enQueryParamType
    {
        Numeric = 0,
        String = 1,
        SQLParam = 2,
        LiteralSQLParam = 3,
    }
}
