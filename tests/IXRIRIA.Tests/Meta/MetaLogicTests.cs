using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxriRia.Meta.Base;
using IxriRia.Meta.Config;
using IxriRia.Meta.Const;
using IxriRia.Meta.Doc;
using IxriRia.Meta.Localize;
using IxriRia.Meta.Util;
using Xunit;

namespace IXRIRIA.Tests.Meta
{
    /// <summary>The metadata designer's jobs that need no server: documents, configuration, texts and SQL parameters.</summary>
    [Collection("Meta designer config")]
    public class MetaLogicTests
    {
        static MetaFieldDocument Fields()
        {
            MetaFieldDocument fields = new MetaFieldDocument();
            fields.MetaFieldCollection.Add(new MetaFieldItem { Id = "F1", Name = "Amount", Formula = "[AMT]", FIeldType = enMetaFieldType.mfFormula, TableName = "HR.EMP" });
            return fields;
        }

        [Fact]
        public void DocumentIsWrittenToAFileAndReadBackWithItsDiagramAndFields()
        {
            BaseGlobal global = new BaseGlobal("en");
            global.initCore();
            Form form;
            Document document = new Document(global) { Name = "Sales", DiagramControl = IXRIRIA.Tests.Diagram.Tables.ShowDiagram(out form), FieldDocument = Fields(), FilterSQL = "AMT > 0" };
            document.DiagramControl.AddTable(IXRIRIA.Tests.Diagram.Tables.Table("EMP", "EMP_NO", "AMT"), new System.Drawing.Point(40, 40));
            string path = Path.GetTempFileName();
            try
            {
                document.WriteDocumentToFile(path);
                Document read = new Document(global);
                read.ReadDocumentFromFile(path);

                Assert.Equal(new object[] { "Sales", document.Key, "AMT > 0" }, new object[] { read.Name, read.Key, read.FilterSQL });
                Assert.Contains("HR.EMP", read.DiagramXML);
                Assert.Equal("[AMT]", ((MetaFieldItem)new MetaFieldDocument().GetMetaFieldDocumentByXml(read.MetaFieldXML).MetaFieldCollection["F1"]).Formula);
            }
            finally
            {
                form.Dispose();
                File.Delete(path);
            }
        }

        [Fact]
        public void MetaFieldDocumentExportsAndImportsItsFields()
        {
            MetaFieldDocument imported = new MetaFieldDocument().GetMetaFieldDocumentByXml(Fields().ExportXML());

            MetaFieldItem field = (MetaFieldItem)imported.MetaFieldCollection["F1"];
            Assert.Equal(new object[] { "Amount", "[AMT]", enMetaFieldType.mfFormula, "HR.EMP" }, new object[] { field.Name, field.Formula, field.FIeldType, field.TableName });
        }

        [Fact]
        public void ConfigHelperSavesTheConfigAndOpensIt()
        {
            ConfigHelper config = new ConfigHelper { CultureLocale = CultureLocale.Japanese, QueryMaxRowCount = 1234, WindowLayoutStyle = StartWindowStyle.Desktop };
            config.Save();

            ConfigHelper opened = new ConfigHelper();
            opened.Open();
            Assert.Equal(new object[] { CultureLocale.JA, 1234, StartWindowStyle.Desktop }, new object[] { opened.CultureLocale, opened.QueryMaxRowCount, opened.WindowLayoutStyle });
        }

        [Fact]
        public void ResourceHelperReadsTheDesignerTexts()
        {
            ResourceHelper resources = new ResourceHelper(CultureLocale.EN);
            Assert.Equal("STATUS_USER_JOB_CANCEL", resources.GetString("STATUS_USER_JOB_CANCEL"));
            Assert.Equal("fallback", resources.GetString("NO_SUCH_KEY", "fallback"));
        }

        [Fact]
        public void SQLParsorFindsTheParametersAndBindsThemLongestFirst()
        {
            string sql = "SELECT * FROM T WHERE NAME = :vs_name AND N2 = :vs_name2 AND ID = :vn_id";
            Dictionary<string, QueryParamItem> parameters = SQLParsor.parseParameters(sql);
            Assert.Equal(new[] { ":vs_name", ":vs_name2", ":vn_id" }, parameters.Keys.ToArray());
            Assert.Equal(new[] { enQueryParamType.String, enQueryParamType.String, enQueryParamType.Numeric }, parameters.Values.Select(p => p.ParamType).ToArray());

            string bound = SQLParsor.ExecuteSQL(sql + " -- :vs_skip", new Dictionary<string, string> { { ":vs_name", "Kim" }, { ":vs_name2", "Lee" }, { ":vn_id", "7" } });
            Assert.Equal("SELECT * FROM T WHERE NAME = 'Kim' AND N2 = 'Lee' AND ID = 7", bound.Trim());
            // A value of a numeric parameter that is no number is bound as a string.
            Assert.Equal("SELECT * FROM T WHERE ID = 'A-7'", SQLParsor.ExecuteSQL("SELECT * FROM T WHERE ID = :vn_id", new Dictionary<string, string> { { ":vn_id", "A-7" } }));
        }

        [Fact]
        public void TheDownloadFolderIsASubfolderOfTheWorkFolder()
        {
            string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(work);
            try
            {
                Assert.Equal(Path.Combine(work, "Down"), new ConfigHelper { WorkFolderPath = work }.GetDownLoadDirectory());
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        [Fact]
        public void SummaryFormulasKeepAnEmptyFirstPartAndExpandWhenTwoFieldsReferToEachOther()
        {
            MetaFieldDocument fields = new MetaFieldDocument();
            fields.MetaFieldCollection.Add(new MetaFieldItem { Id = "T", Formula = "<@!@>SUM([B])", FIeldType = enMetaFieldType.OFWC_FieldFormulaEx, RollUpType = enSummaryRollUpType.Total });
            fields.MetaFieldCollection.Add(new MetaFieldItem { Id = "B", Formula = "[C]+1", FIeldType = enMetaFieldType.OFWC_FieldFormulaEx, RollUpType = enSummaryRollUpType.ANC });
            fields.MetaFieldCollection.Add(new MetaFieldItem { Id = "C", Formula = "[B]+1", FIeldType = enMetaFieldType.OFWC_FieldFormulaEx, RollUpType = enSummaryRollUpType.ANC });

            Assert.True(System.Threading.Tasks.Task.Run(() => fields.ExportXML()).Wait(10000), "the export did not end");
            Assert.StartsWith("<@!@>SUM(((", ((MetaFieldItem)fields.MetaFieldCollection["T"]).FormulaEx);
        }

        [Fact]
        public void AValueHoldingItsOwnParameterNameIsBoundOnce()
        {
            string bound = null;
            Assert.True(System.Threading.Tasks.Task.Run(() => bound = SQLParsor.ExecuteSQL("SELECT * FROM T WHERE NOTE = :vs_note", new Dictionary<string, string> { { ":vs_note", "see :vs_note" } })).Wait(10000), "binding did not end");
            Assert.Equal("SELECT * FROM T WHERE NOTE = 'see :vs_note'", bound.Trim());
        }
    }
}
