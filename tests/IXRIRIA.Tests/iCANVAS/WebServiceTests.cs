using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.GZip;
using iCANVAS.Module.WebService;
using IXRIRIA.MATRIX6.DesignerModule.Model.CRUD;
using PacketTable = iCANVAS.Module.WebService.DataTable;
using Xunit;

namespace IXRIRIA.Tests.iCANVAS
{
    public class WebServiceTests
    {
        static List<DataColumn> Columns()
        {
            return new List<DataColumn>()
            {
                new DataColumn() { Name = "ID", KeyType = enKeyType.Primary, DataType = enDataType.Numeric },
                new DataColumn() { Name = "NAME", KeyType = enKeyType.NullAble, DataType = enDataType.String },
                new DataColumn() { Name = "EDITOR", KeyType = enKeyType.NotNull, DataType = enDataType.UserCode },
            };
        }

        static System.Data.DataTable Changed()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("EDITOR", typeof(string));
            table.Rows.Add(1, "one", "x");
            table.Rows.Add(2, "two", "x");
            table.AcceptChanges();
            table.Rows[0]["NAME"] = "O'Neil";
            table.Rows[1].Delete();
            table.Rows.Add(3, null, null);
            return table;
        }

        [Fact]
        public void GetDMLCommandWritesDeletesInsertsAndUpdates()
        {
            QueryGenerator gen = new QueryGenerator(Changed()) { UserCode = "admin" };
            string[] sql = gen.getDMLCommand(Columns(), "T").Split(new[] { "<@r@>" }, StringSplitOptions.None);

            Assert.Equal(new[] {
                "DELETE FROM T  WHERE ID = 2",
                "INSERT INTO T (ID,NAME,EDITOR) VALUES (3,NULL,'admin')",
                "UPDATE T SET  NAME = 'O''Neil' , EDITOR = 'admin'  WHERE ID = 1 " }, sql);
        }

        [Fact]
        public void EditedRowKeepsItsStoredKeysAndWritesFractionsAndEmptyDatesPlainly()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("OWNER", typeof(string));
            table.Columns.Add("RATE", typeof(double));
            table.Columns.Add("DAY", typeof(string));
            table.Rows.Add(1, "kim", 0.0, "20240105");
            table.AcceptChanges();
            table.Rows[0]["ID"] = 7;
            table.Rows[0]["RATE"] = 1.5;
            table.Rows[0]["DAY"] = "";
            List<DataColumn> columns = new List<DataColumn>()
            {
                new DataColumn() { Name = "ID", KeyType = enKeyType.Primary, DataType = enDataType.Numeric },
                new DataColumn() { Name = "OWNER", KeyType = enKeyType.Primary, DataType = enDataType.UserCode },
                new DataColumn() { Name = "RATE", KeyType = enKeyType.NotNull, DataType = enDataType.Numeric },
                new DataColumn() { Name = "DAY", KeyType = enKeyType.NullAble, DataType = enDataType.DateTime8 },
            };
            QueryGenerator gen = new QueryGenerator(table) { UserCode = "admin" };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("UPDATE T SET  RATE = 1.5 , DAY = NULL  WHERE ID = 1 AND OWNER = 'kim' ", gen.getDMLCommand(columns, "T"));
                Assert.Equal(new[] { "7", "kim", "1.5", "NULL" }, gen.getPacketDataRow(columns, table.GetChanges().Rows[0], enRowState.Updated).Datas);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TransPacketWritesTheChangedRowsDeletedFirst()
        {
            TransPacket packet = new TransPacket() { PacketKey = "P1" };
            packet.AuthInfo.UserCode = "admin";
            packet.AddParam("YEAR", "2024");
            PacketTable table = new PacketTable(Changed(), Columns()) { Name = "T" };
            packet.DataSet.DataTables = new List<PacketTable>() { table };

            XElement[] rows = XDocument.Parse(packet.getPacketString()).Descendants("Row").ToArray();

            Assert.Equal(new[] { "D", "N", "U" }, rows.Select(r => (string)r.Attribute("RowState")));
            Assert.Equal(new[] { "0", "1", "2" }, rows.Select(r => (string)r.Attribute("Index")));
            XElement[] inserted = rows[1].Descendants("Data").ToArray();
            Assert.Equal("3", inserted[0].Value);
            Assert.Equal("true", (string)inserted[1].Attribute("IsNull"));
            Assert.Equal("admin", inserted[2].Value);
        }

        /// <summary>A reply as the server frames it: each block an int32 length and gzip-compressed UTF-8 text.</summary>
        static MemoryStream Reply(params string[] blocks)
        {
            MemoryStream reply = new MemoryStream();
            foreach (string block in blocks)
            {
                MemoryStream zipped = new MemoryStream();
                using (GZipOutputStream zip = new GZipOutputStream(zipped)) { byte[] b = Encoding.UTF8.GetBytes(block); zip.Write(b, 0, b.Length); }
                byte[] data = zipped.ToArray();
                reply.Write(BitConverter.GetBytes(data.Length), 0, 4);
                reply.Write(data, 0, data.Length);
            }
            return reply;
        }

        [Fact]
        public void ReadResponseDataSetParsesTablesAcrossBlocksAndReportsServerErrors()
        {
            WebConnectorArgs args = new WebConnectorArgs() { Success = true };
            new WebConnector().ReadResponseDataSet(Reply(
                "ORDERS<@TABLE@>ID|N「ⓒ」NAME|S<@SCHEMA@>1.5「ⓒ」a「ⓡ」2「ⓒ」「N」「ⓡ」3「ⓒ」",
                "c「ⓡ」<@DATA@>USERS<@TABLE@>CODE|S<@SCHEMA@>admin「ⓡ」<@DATA@>"), args);

            Assert.True(args.Success, args.Message);
            System.Data.DataTable orders = args.DataSet.Tables["ORDERS"];
            Assert.Equal(3, orders.Rows.Count);
            Assert.Equal(1.5, orders.Rows[0]["ID"]);
            Assert.Equal(DBNull.Value, orders.Rows[1]["NAME"]);
            Assert.Equal("c", orders.Rows[2]["NAME"]);
            Assert.Equal("admin", args.DataSet.Tables["USERS"].Rows[0]["CODE"]);

            args = new WebConnectorArgs() { Success = true };
            new WebConnector().ReadResponseDataSet(Reply("<@e@>ORA-00942"), args);
            Assert.False(args.Success);
            Assert.Equal("ORA-00942", args.Message);

            // The null marker in a number column.
            args = new WebConnectorArgs() { Success = true };
            new WebConnector().ReadResponseDataSet(Reply("T<@TABLE@>ID|N<@SCHEMA@>「N」「ⓡ」<@DATA@>"), args);
            Assert.True(args.Success, args.Message);
            Assert.Equal(DBNull.Value, args.DataSet.Tables["T"].Rows[0]["ID"]);
        }
    }
}
