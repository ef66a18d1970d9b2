using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using IXRIRIA.Trace;
using PeldeVia.Check;
using Xunit;

namespace IXRIRIA.Tests.Trace
{
    [Collection("Trace")]
    public class CheckTests
    {
        [Fact]
        public void TheCheckRunListsEveryCheckAndBuildsTheResultDocument()
        {
            CheckController.resultXML = null;
            using (var window = new TraceWindow("http://127.0.0.1:1/matrix"))
            {
                window.ClickText("Check");
                Assert.True(TraceWindow.WaitFor(() => CheckController.resultXML != null));
                ListView list = window.List;
                // A start row and a result row for each check (failures as ERR), then the end row.
                Assert.All(list.Items.Cast<ListViewItem>(), row => Assert.Equal("CHECK", row.SubItems[2].Text));
                Assert.Equal(19, list.Items.Count);
                Assert.Contains(list.Items.Cast<ListViewItem>(), row => row.SubItems[3].Text == "ERR");

                var doc = new XmlDocument();
                doc.LoadXml(CheckController.resultXML);
                XmlNodeList items = doc.SelectNodes("//CheckPlugInItem");
                Assert.Equal(new[] { "m000", "m001", "m003", "excel", "m002", "m004", "e002", "e003", "e001" }, items.Cast<XmlElement>().Select(e => e.GetAttribute("Code")));
                // Under Mono there is no WMI, COM activation, Excel or Internet Explorer: those checks fail
                // as the code reports a failure; the CPU check only gathers figures and passes.
                XmlElement excel = items.Cast<XmlElement>().Single(e => e.GetAttribute("Code") == "excel");
                Assert.Equal("False", excel.GetAttribute("CheckResult"));
                Assert.Equal("-1", excel.SelectSingleNode("Details/DefaultExcelLangSetting/ExcelLanguage").InnerText);
                Assert.Equal("MTXCIER001", items.Cast<XmlElement>().Single(e => e.GetAttribute("Code") == "m003").GetAttribute("ErrorCode"));
                Assert.Equal("True", items.Cast<XmlElement>().Single(e => e.GetAttribute("Code") == "e001").GetAttribute("CheckResult"));
            }
        }
    }
}
