using System;
using System.Data;
using System.Security.Cryptography;
using System.Threading;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;

namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    /// <summary>
    /// Report information from the repository of the session's server.
    /// </summary>
    public static class WebServiceHelper
    {
        /// <summary>
        /// The repository record of a report (MTX_REPORT), or null when there is none or the server
        /// fails. The server's public key comes with the call; the query itself goes over the
        /// session's connection.
        /// </summary>
        public static ReportArgs GetReportInfo(string reportCode, MatrixProperty property, RSACryptoServiceProvider serverKey)
        {
            ReportArgs result = null;
            DataSourceBase conn = property.GetConnection("");
            var done = new AutoResetEvent(false);
            conn.ExecuteCompleted += (s, e) =>
            {
                try
                {
                    if (e.Status.Code == IXRIRIA.ZENRELIO.Core.enErrorCode.errNone && e.DataTable != null && e.DataTable.Rows.Count > 0)
                        result = ToReportArgs(e.DataTable.Rows[0]);
                }
                catch (Exception ex)
                {
                    MTXTrace.WriteLog(MTXCoreConstants.LOG_KEY_DesignerModule, MTXTrace.enDebugType.ERROR, ex.ToString());
                }
                finally
                {
                    done.Set();
                }
            };
            conn.Execute("MTXRPTY", ReservedSQLHelper.GetReportInfoSQL(reportCode), null, 0);
            done.WaitOne();
            return result;
        }

        private static ReportArgs ToReportArgs(DataRow row)
        {
            Func<string, string> value = name => row.Table.Columns.Contains(name) ? Convert.ToString(row[name]) : null;
            return new ReportArgs
            {
                REPORT_CODE = value("REPORT_CODE"),
                REPORT_NAME = value("REPORT_NAME"),
                REPORT_DESC = value("REPORT_DESC"),
                REPORT_PATH = value("REPORT_PATH"),
                FOLDER_CODE = value("FOLDER_CODE"),
                FOLDER_NAME = value("FOLDER_NAME"),
                MODULE_CODE = value("MODULE_CODE"),
                AUTHORITY_NO = value("AUTHORITY_NO"),
                CREATE_DATE = value("CREATE_DATE"),
                MODIFY_DATE = value("MODIFY_DATE"),
                REPORT_SEQ = value("REPORT_SEQ"),
                REPORT_SIZE = value("REPORT_SIZE"),
            };
        }
    }
}
