using System;
using System.IO;
using System.Text;
using System.IO.Compression;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using Xunit;

namespace IXRIRIA.Tests.Core
{
    public class StreamMAFTests
    {
        // A reply as the server frames it: int32 length, then a gzip member (or plain header text).
        static Stream Reply(params object[] blocks)
        {
            var reply = new MemoryStream();
            foreach (object block in blocks)
            {
                byte[] bytes = block as byte[];
                if (bytes == null)
                {
                    var member = new MemoryStream();
                    using (var gzip = new GZipStream(member, CompressionMode.Compress)) { byte[] text = Encoding.UTF8.GetBytes((string)block); gzip.Write(text, 0, text.Length); }
                    bytes = member.ToArray();
                }
                reply.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
                reply.Write(bytes, 0, bytes.Length);
            }
            reply.Position = 0;
            return reply;
        }

        [Fact]
        public void ReadParsesHeaderSchemaRowsAndNulls()
        {
            Stream reply = Reply(Encoding.UTF8.GetBytes("<Attributes><Attribute key=\"ROWS\" value=\"2\"/></Attributes>"),
                "<@s@>NAME<@t@>200<@t@>10<@r@>AMT<@t@>5<@t@>8<@r@>end-of-schema",
                "A<@t@>1.5<@r@><@n@><@t@>2<@r@>");
            var maf = new StreamMAF();
            maf.Read(ref reply);

            Assert.Equal("2", maf.GetAttributes()["ROWS"]);
            Assert.Equal(typeof(string), maf.DataTable.Columns["NAME"].DataType);
            Assert.Equal(typeof(double), maf.DataTable.Columns["AMT"].DataType);
            Assert.Equal(2, maf.DataTable.Rows.Count);
            Assert.Equal("A", maf.DataTable.Rows[0]["NAME"]);
            Assert.Equal(1.5, maf.DataTable.Rows[0]["AMT"]);
            Assert.Equal(DBNull.Value, maf.DataTable.Rows[1]["NAME"]);
        }

        [Fact]
        public void ARecordThatDoesNotConvertFailsTheRead()
        {
            Stream reply = Reply("<@s@>NAME<@t@>200<@t@>10<@r@>AMT<@t@>5<@t@>8<@r@>end-of-schema",
                "A<@t@>1.5<@r@>B<@t@>x<@r@>C<@t@>2<@r@>");
            Assert.Throws<MTXException>(() => new StreamMAF().Read(ref reply));
        }

        [Fact]
        public void AnXmlRowsetWithPlainColumnNamesIsRead()
        {
            Stream reply = Reply("<xml xmlns:s='uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882' xmlns:dt='uuid:C2F41010-65B3-11d1-A29F-00AA00C14882'"
                + " xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><s:Schema id='RowsetSchema'><s:ElementType name='row'>"
                + "<s:AttributeType name='NAME'><s:datatype dt:type='STRING'/></s:AttributeType></s:ElementType></s:Schema>"
                + "<rs:data><z:row NAME='A'/></rs:data></xml>");
            var maf = new StreamMAF { EncodeType = enEncodeType.encXML };
            maf.Read(ref reply);

            Assert.Equal("A", maf.DataTable.Rows[0]["NAME"]);
        }

        [Fact]
        public void AnErrorTextEndingInAKoreanCharacterIsThrownOnce()
        {
            Stream reply = Reply("<@e@>테이블 없음");
            var ex = Assert.Throws<MTXException>(() => new StreamMAF().Read(ref reply));
            Assert.EndsWith("\n\n테이블 없음", ex.Message);
        }

        [Fact]
        public void AnErrorMarkerBeforeTheSchemaThrowsTheServerText()
        {
            Stream reply = Reply("<@e@>ORA-00942: table or view does not exist");
            var ex = Assert.Throws<MTXException>(() => new StreamMAF().Read(ref reply));
            Assert.Contains("ORA-00942", ex.Message);
        }
    }
}
