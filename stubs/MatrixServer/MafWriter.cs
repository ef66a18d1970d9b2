// Stand-in for the MATRIX server (not in the repository): writes a reply in the block format that the
// client's StreamMAF reads. Each block is an Int32 length in machine order followed by one gzip member.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace MatrixServer
{
    public class MafWriter
    {
        // ADO DataTypeEnum codes that StreamMAF.SetSchema maps to double, DateTime or string.
        const int adInteger = 3, adDouble = 5, adDate = 7, adTinyInt = 16, adBigInt = 20, adDBTime = 134, adDBTimeStamp = 135, adVarNumeric = 139, adVarChar = 200;
        const int RowsPerBlock = 500;

        readonly Stream output;
        readonly string row, field;

        /// <summary>newDelimiter: the client asked for chr(30) and chr(31) instead of "&lt;@r@&gt;" and "&lt;@t@&gt;" (isNewDelimiter=true).</summary>
        public MafWriter(Stream output, bool newDelimiter = false)
        {
            this.output = output;
            row = newDelimiter ? "\u001e" : "<@r@>";
            field = newDelimiter ? "\u001f" : "<@t@>";
        }

        public void WriteBlock(string text)
        {
            var zipped = new MemoryStream();
            using (var gzip = new GZipStream(zipped, CompressionMode.Compress, true))
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                gzip.Write(data, 0, data.Length);
            }
            output.Write(BitConverter.GetBytes((int)zipped.Length), 0, 4);
            zipped.WriteTo(output);
        }

        public void WriteError(string message)
        {
            WriteBlock("<@e@>" + message);
        }

        /// <summary>
        /// The schema (name, ADO type and size of each column) goes in a block of its own ending with
        /// "end-of-schema", since StreamMAF parses rows only from later reads; every row block ends on a
        /// record terminator.
        /// </summary>
        public void WriteTable(DataTable table)
        {
            var schema = new StringBuilder("<@s@>");
            foreach (DataColumn col in table.Columns)
                schema.Append(col.ExtendedProperties["name"] ?? col.ColumnName).Append(field).Append(AdoType(col)).Append(field)
                      .Append(col.ExtendedProperties["size"] ?? 0).Append(row);
            schema.Append("end-of-schema");
            WriteBlock(schema.ToString());

            var rows = new StringBuilder();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                object[] values = table.Rows[i].ItemArray;
                for (int j = 0; j < values.Length; j++)
                {
                    if (0 < j) rows.Append(field);
                    rows.Append(Format(values[j]));
                }
                rows.Append(row);
                if ((i + 1) % RowsPerBlock == 0 || i == table.Rows.Count - 1)
                {
                    WriteBlock(rows.ToString());
                    rows.Clear();
                }
            }
        }

        static int AdoType(DataColumn col)
        {
            Type t = col.DataType;
            if (t == typeof(sbyte) || t == typeof(byte)) return adTinyInt;
            if (t == typeof(short) || t == typeof(ushort) || t == typeof(int) || t == typeof(uint)) return adInteger;
            if (t == typeof(long) || t == typeof(ulong)) return adBigInt;
            if (t == typeof(float) || t == typeof(double)) return adDouble;
            if (t == typeof(decimal)) return adVarNumeric;
            if (t == typeof(TimeSpan)) return adDBTime;
            if (t == typeof(DateTime)) return "DATE".Equals(col.Caption, StringComparison.OrdinalIgnoreCase) ? adDate : adDBTimeStamp;
            return adVarChar;
        }

        static string Format(object value)
        {
            if (value == null || value is DBNull) return "<@n@>";
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (value is byte[]) return Convert.ToBase64String((byte[])value);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
