/*
 * Collects named parameters and Excel ranges as tables, packs them with a script into a JSON
 * packet, and sends that packet to the server through a data source taken from the MatrixProperty.
 * Callers fill the helper with AddParam and AddTable and then call Execute, which builds the
 * packet with GetPacketData and GetTableData from the state gathered so far. Clear resets that
 * state and issues a new HashCode, which Execute sends as the hashcode parameter. Execute blocks
 * until the data source raises ExecuteCompleted, and the status text it reports is parsed into the
 * returned ServiceResultArgs.
 */
using System;
using System.Linq;
using System.Data;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

namespace IXRIRIA.MATRIX6.DesignerModule.Helpe
{
    [ComVisible(true)]
    public class ServerScriptHelper
    {
        MatrixProperty _property;

        /// <summary>
        /// Regenerated with the "UK" prefix on every Clear, so each cleared batch of parameters and
        /// tables goes out under a new key.
        /// </summary>
        public string HashCode { get; set; }

        KeyValueCollection _params;
        public KeyValueCollection Params { get { return _params; } }

        DataSet _tables;
        public DataSet Tables { get { return _tables; } }

        public ServerScriptHelper(MatrixProperty property)
        {
            _property = property;
            _params = new KeyValueCollection();
            _tables = new DataSet();
            // Clear runs here so that a new helper already has a HashCode and the #CLASS_NAME#
            // parameter before anything is added.
            Clear();
        }

        public void Clear()
        {
            HashCode = MTXEncoder.GetUniqueKey("UK");
            _params.Clear();
            // DataSet.Clear removes the rows of every table but keeps the tables themselves, so
            // tables added earlier stay in Tables, empty, and still appear in the packet.
            _tables.Clear();
            // Re-added after every clear, so the packet's ParamSet always carries this entry
            // alongside whatever AddParam adds.
            _params.Add("#CLASS_NAME#", "com.matrix.script.BizScript");
        }

        public void AddParam(string code, string value)
        {
            _params.Add(code, value);
        }

        public void AddTable(string tableName, Microsoft.Office.Interop.Excel.Range rng, bool includeHeader)
        {
            // Range.Value gives a 1-based two-dimensional array, which is why the row and column
            // indexes below start at 1.
            object[,] arr = (object[,])rng.Value;
            DataTable dt = new DataTable(tableName);
            int startRow = 1;
            int headerRow = 1;
            // With a header, a 3-row by 2-column range gives columns named from row 1 and data
            // from rows 2 and 3; without one it gives COL1 and COL2 and three data rows.
            if(includeHeader) startRow = 2;
            try
            {
                for(int i=1; i<=rng.Columns.Count; i++)
                {
                    string cname = "";
                    Type type = typeof(string);
                    if(!includeHeader)
                    {
                        cname = string.Format(@"COL{0}", i);
                    }
                    else
                    {
                        cname = Convert.ToString(arr[headerRow, i]);
                    }
                    // Every column is typed as string, whatever the cells hold.
                    dt.Columns.Add(cname, type);
                }
                // One buffer serves every row because Rows.Add copies its values into a new row.
                object[] vals = new object[dt.Columns.Count];
                for(int j=startRow; j<=rng.Rows.Count; j++)
                {
                    for(int i=1; i<=rng.Columns.Count; i++)
                    {
                        vals[i - 1] = arr[j, i];
                    }
                    dt.Rows.Add(vals);
                }
                Tables.Tables.Add(dt);
            }
            catch(Exception err)
            {
                // Any failure, such as a repeated header name or table name, is only logged; the
                // table is left out of Tables and the caller is not told.
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", err);
            }
        }

        public ServiceResultArgs Execute(string reportCode, string scriptCode)
        {
            ServiceResultArgs rset = new ServiceResultArgs();
            DataSourceBase ds = _property.GetConnection("");

            AutoResetEvent evt = new AutoResetEvent(false);
            // The handler runs when the data source finishes and fills rset, which the blocked
            // Execute call then returns.
            ds.ExecuteCompleted += (s, e) =>
                {
                    try
                    {
                        rset.Code = (int)e.Status.Code;
                        rset.Message = e.Status.ErrorMessage;
                        // SetResult resets Code to 0 and, when the text has no items, reads
                        // retCode and retMsg from it, so the final Code and Message come from the
                        // JSON rather than from the status code set just above.
                        rset.SetResult(e.Status.ErrorMessage);
                    }
                    catch(Exception err)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", err);
                    }
                    // Set outside the try so the waiting call is released even when parsing the
                    // status text fails.
                    evt.Set();
                };

            try
            {
                ds.AddParam("SID", "");
                ds.AddParam("ENC", "False");
                ds.AddParam("EXT", "");
                ds.AddParam("PACKET", GetPacketData(reportCode, scriptCode));
                ds.AddParam("OUT", "1");
                ds.AddParam("hashcode", HashCode);
                ds.UploadURL = _property.DataSetURL;
                // The stream is empty; the script and its data go in the PACKET parameter added
                // above.
                MemoryStream ms = new MemoryStream();
                // UploadFile logs its own failure and gives null; no ExecuteCompleted follows then.
                if (ds.UploadFile("", "", ms, null) == null)
                    throw new MTXException(enErrorCode.errUploadFail, string.Format("Upload to '{0}' failed", ds.UploadURL));
                // Blocks the calling thread until ExecuteCompleted fires. If the upload throws,
                // the wait is skipped and the result carries the upload failure.
                evt.WaitOne();
            }
            catch(Exception err)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", err);
                // Any exception before or during the wait is reported as an upload failure
                // carrying the exception's message.
                rset.Code = (int)enErrorCode.errUploadFail;
                rset.Message = err.Message;
            }
            return rset;
        }

        private string GetPacketData(string reportCode, string scriptCode)
        {
            JObject jo = new JObject();
            jo.Add("PacketKey", "");
            jo.Add("AuthInfo", JObject.FromObject(new
            {
                UserCode = _property.UserCode,
            }));
            jo.Add("ExecuteInfo", JObject.FromObject(new
            {
                ReportCode = reportCode,
                ReportParam = "",
            }));
            JArray ja = new JArray();
            // With #CLASS_NAME# and X=1 added, ParamSet holds two objects,
            // {Key:"#CLASS_NAME#",...} and {Key:"X",Value:"1"}, in collection order.
            foreach(KeyValueItem item in _params)
            {
                ja.Add(JObject.FromObject(new
                {
                    Key = item.Key,
                    Value = item.Value
                }));
            }
            jo.Add("ParamSet", ja);
            // The DataSet section is written only when at least one table was added; otherwise the
            // packet has no DataSet key at all.
            if(0 < Tables.Tables.Count)
            {
                JArray jatb = new JArray();
                for(int i=0; i<Tables.Tables.Count; i++)
                {
                    jatb.Add(GetTableData(Tables.Tables[i]));
                }
                JObject dsdata = JObject.FromObject(new
                {
                    Code = "",
                    Caption = "",
                });
                dsdata.Add("DataTables", jatb);
                jo.Add("DataSet", dsdata);
            }
            jo.Add("JScript", JObject.FromObject(new
            {
                Code = scriptCode,
                Continue = true,
                SQL = "",
            }));
            return jo.ToString();
        }

        private JObject GetTableData(DataTable dt)
        {
            // Id and Name both take the table name. For a table T with columns A and B and one row
            // ("x","y"), Columns gets two entries and Rows gets [{SequenceNumber:0, Result:"",
            // Datas:[{Value:"x"},{Value:"y"}]}].
            JObject jo = JObject.FromObject(new
            {
                Id = dt.TableName,
                Name = dt.TableName,
                FileDownLoadUrl = "",
                DataCodingType = 1,
                DateConvertType = 0,
            });
            JArray jacol = new JArray();
            for(int i=0; i<dt.Columns.Count; i++)
            {
                DataColumn col = dt.Columns[i];
                jacol.Add(JObject.FromObject(new
                {
                    Id = col.ColumnName,
                    Name = col.ColumnName,
                    DataType = 2,
                    Nullable = 1,
                    RefDictTableSequenceNumber = 0,
                }));
            }
            jo.Add("Columns", jacol);
            JArray jarows = new JArray();
            // SequenceNumber counts rows from 0 in table order.
            for(int i=0; i<dt.Rows.Count; i++)
            {
                JObject jorow = JObject.FromObject(new
                {
                    SequenceNumber = i,
                    Result = "",
                });
                JArray jarow = new JArray();
                for(int j=0; j<dt.Columns.Count; j++)
                {
                    jarow.Add(JObject.FromObject(new
                    {
                        Value = dt.Rows[i][j],
                    }));
                }
                jorow.Add("Datas", jarow);
                jarows.Add(jorow);
            }
            jo.Add("Rows", jarows);
            return jo;
        }
    }
}
