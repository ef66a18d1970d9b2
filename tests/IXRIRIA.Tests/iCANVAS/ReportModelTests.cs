using iCANVAS.Module.ReportModel;
using iCANVAS.Module.ReportModel.Controls;
using Xunit;

namespace IXRIRIA.Tests.iCANVAS
{
    public class ReportModelTests
    {
        [Fact]
        public void DocumentXmlReadsBackWhatItWrote()
        {
            Document doc = new Document();
            doc.ReportInfo.ReportName = "Sales";
            doc.JScript = "function a() { return 1 < 2; }";
            DataSource ds = new DataSource() { Id = "DS1", Name = "Orders", ConnectionCode = "SALES", SQL = "SELECT * FROM ORDERS WHERE ID = :ID", DSType = enDSType.SERVER_SQL };
            ds.Params.Add("ID", new Param() { Name = "ID", ParamType = enParamType.StringType });
            ds.Columns.Add("AMT", new Column() { Name = "AMT", Type = "N" });
            doc.DataSources.Add(ds.Id, ds);
            doc.ServerScripts.Add("BIZ1", new ServerScript() { Key = "BIZ1", Name = "Save", ScriptText = "var x = 1;" });
            Form form = new Form() { Name = "Form1" };
            form.Controls.Add(new Control() { Name = "Grid1", Type = "grid" });
            doc.Forms.Add(form);

            Document read = new Document();
            read.setDocumentXML(doc.getDocumentXML());

            Assert.Equal("Sales", read.ReportInfo.ReportName);
            Assert.Equal(doc.ReportInfo.ReportCode, read.ReportInfo.ReportCode);
            Assert.Equal(doc.JScript, read.JScript);
            DataSource rds = read.DataSources["DS1"];
            Assert.Equal("SELECT * FROM ORDERS WHERE ID = :ID", rds.SQL);
            Assert.Equal(enDSType.SERVER_SQL, rds.DSType);
            Assert.Equal(enParamType.StringType, rds.Params["ID"].ParamType);
            Assert.Equal("N", rds.Columns["AMT"].Type);
            Assert.Equal("var x = 1;", read.ServerScripts["BIZ1"].ScriptText);
            Form rform = (Form)read.Forms["Form1"];
            Assert.Equal("grid", ((Control)rform.Controls["Grid1"]).Type);
        }
    }
}
