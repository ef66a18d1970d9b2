/*
 * Holds the outcome of a server script call: a numeric Code, a Message and a DataSet of result
 * tables built from the server's JSON reply. SetResult fills it from that reply, and GetRecordset
 * hands a single table to COM callers as an ADO Recordset.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using ADOR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.MATRIX6.DesignerModule.Helpe
{
    [ComVisible(true)]
    public class ServiceResultArgs : IDisposable
    {
        public DataSet DataSet { get; set; }

        /// <summary>
        /// Gives 0 rather than failing when DataSet has been set to null.
        /// </summary>
        public int TableCount { get { int c = 0; if (DataSet != null) c = DataSet.Tables.Count; return c; } }

        public int Code { get; set; }

        public string Message { get; set; }

        public ServiceResultArgs()
        {
            DataSet = new DataSet();
        }

        public void Dispose()
        {
            DataSet.Dispose();
        }

        /// <summary>
        /// Accepts a table name or a zero-based index; any other argument type, or a name that
        /// matches no table, gives null.
        /// </summary>
        public Recordset GetRecordset(object tableId)
        {
            Recordset result = null;
            DataTable table = null;
            if(tableId is string) table = DataSet.Tables[(string)tableId];
            else if(tableId is int) table = DataSet.Tables[(int)tableId];
            if(table != null)
            {
                result = DataConverter.ConvertToRecordset(table);
            }
            return result;
        }

        public void SetResult(string json)
        {
            // Code is reset to 0 first; a reply with an items object adds one table per property,
            // and one without it is read as an error. For {"retCode":-1,"retMsg":"x"}, Code
            // becomes -1 and Message "x", and no tables are added.
            JObject jo = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(json);
            Code = 0;
            if(jo["items"] != null)
            {
                foreach(var item in jo["items"].Children())
                {
                    JProperty value = (JProperty)item;
                    DataSet.Tables.Add(GetDataTable(value));
                }
            }
            else
            {
                //Error.
                Code = jo["retCode"].Value<int>();
                Message = jo["retMsg"].Value<string>();
            }
        }

        private DataTable GetDataTable(JProperty item)
        {
            DataTable dt = new DataTable(item.Name);
            // Columns come from SCHEMA, typed double where DataType is "N" and string otherwise.
            foreach(JObject cols in item.Value["SCHEMA"].Children())
            {
                Type coltype = typeof(string);
                if(cols["DataType"].Value<string>() == "N") coltype = typeof(double);
                dt.Columns.Add(cols["Name"].Value<string>(), coltype);
            }

            object[] dv = new object[dt.Columns.Count];
            // Each DATA array gives one row in column order, with values read as strings; dv is
            // reused because Rows.Add copies it.
            foreach(JArray rows in item.Value["DATA"].Children())
            {
                for(int i=0; i<dv.Length; i++)
                {
                    if(rows[i] != null) dv[i] = rows[i].Value<string>();
                    else dv[i] = null;
                }
                dt.Rows.Add(dv);
            }
            return dt;
        }
    }
}
