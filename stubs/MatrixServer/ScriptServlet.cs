// Stand-in for the MATRIX server (not in the repository): the server script service (#CLASS_NAME#
// com.matrix.script.BizScript) that the designer's ServerScriptHelper posts to DataSet.maf as PACKET.
// The script of the report (MTX_REPORT_SCRIPT, by ExecuteInfo.ReportCode and JScript.Code) runs as
// JavaScript (Jint) with `params` (the ParamSet: key to value) and `tables` (the DataSet's tables: name
// to rows, a row being an object of column to value). Its completion value, an object of table name to
// rows, is answered as JSON items (SCHEMA: Name and DataType, N for a number column; DATA: the rows'
// values); a missing script or an error in it as retCode and retMsg.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Script.Serialization;
using Jint;

namespace MatrixServer
{
    public class ScriptServlet
    {
        readonly MafServer server;

        public ScriptServlet(MafServer server)
        {
            this.server = server;
        }

        public void Run(MafRequest request)
        {
            request.TextReply = true;
            var json = new JavaScriptSerializer();
            try
            {
                var packet = json.Deserialize<Dictionary<string, object>>(request["PACKET"]);
                string report = (string)((Dictionary<string, object>)packet["ExecuteInfo"])["ReportCode"];
                string code = (string)((Dictionary<string, object>)packet["JScript"])["Code"];
                DataTable script = server.Repository.Query(Repository.RPTY_CONN,
                    "SELECT SCRIPT_TEXT FROM MTX_REPORT_SCRIPT WHERE REPORT_CODE = ? AND SCRIPT_CODE = ?", report, code);
                if (script.Rows.Count == 0) throw new Exception(string.Format("No script {0} for report {1}", code, report));

                var parameters = ((ArrayList)packet["ParamSet"]).Cast<Dictionary<string, object>>().ToDictionary(p => (string)p["Key"], p => p["Value"]);
                var tables = new Dictionary<string, object>();
                object dataSet;
                if (packet.TryGetValue("DataSet", out dataSet))
                    foreach (Dictionary<string, object> table in (ArrayList)((Dictionary<string, object>)dataSet)["DataTables"])
                    {
                        var columns = ((ArrayList)table["Columns"]).Cast<Dictionary<string, object>>().Select(c => (string)c["Name"]).ToList();
                        tables[(string)table["Name"]] = ((ArrayList)table["Rows"]).Cast<Dictionary<string, object>>()
                            .Select(row => ((ArrayList)row["Datas"]).Cast<Dictionary<string, object>>().Select((d, i) => new { d, i }).ToDictionary(x => columns[x.i], x => x.d["Value"]))
                            .ToList();
                    }

                var engine = new Engine();
                engine.Execute(string.Format("var params = {0}; var tables = {1};", json.Serialize(parameters), json.Serialize(tables)));
                engine.SetValue("result", engine.Evaluate(script.Rows[0][0].ToString()));
                var result = json.Deserialize<Dictionary<string, object>>(engine.Evaluate("JSON.stringify(result || {})").AsString());

                var items = new Dictionary<string, object>();
                foreach (var table in result)
                {
                    var rows = ((ArrayList)table.Value).Cast<Dictionary<string, object>>().ToList();
                    var columns = rows.SelectMany(r => r.Keys).Distinct().ToList();
                    items[table.Key] = new
                    {
                        SCHEMA = columns.Select(c => new { Name = c, DataType = rows.All(r => !r.ContainsKey(c) || r[c] == null || r[c] is int || r[c] is decimal || r[c] is double) ? "N" : "S" }),
                        DATA = rows.Select(r => columns.Select(c => r.ContainsKey(c) ? r[c] : null))
                    };
                }
                request.Write(json.Serialize(new { items }));
            }
            catch (Exception x)
            {
                request.Write(json.Serialize(new { retCode = -1, retMsg = x.Message }));
            }
        }
    }
}
