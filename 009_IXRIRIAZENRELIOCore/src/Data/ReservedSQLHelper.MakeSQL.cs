using System;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public partial class ReservedSQLHelper
    {
        /// <summary>
        /// SQL of a reserved service code, built from Arguments (arg1..arg9 of ExecuteService).
        /// Codes with no SQL here return an empty string and go to the server's service instead.
        /// </summary>
        public string MakeSQL(string serviceCode, enDBType dbType, string userCode)
        {
            return string.Empty;
        }
    }
}
