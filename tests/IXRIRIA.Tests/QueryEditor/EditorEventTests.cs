extern alias designer;
using System;
using System.Data;
using System.Linq;
using IXRIRIA.WPF.Common.Enumerations;
using IXRIRIA.WPF.Common.Models;
using IXRIRIA.WPF.QueryEditor.Others;
using designer::IXRIRIA.MATRIX6.DesignerModule.Model;
using Xunit;

namespace IXRIRIA.Tests.QueryEditor
{
    /// <summary>
    /// The WPF query editor's events (024) as the designer module's editor plugin switches on them
    /// (010 QueryEditoryCtrl._editor_EditorEvent, a WPF control, so its cases are listed here), and
    /// the play type as the PLAY command carries it to the add-in: by name, read back with Enum.Parse.
    /// </summary>
    public class EditorEventTests
    {
        static readonly QueryEventType[] PluginCases =
        {
            QueryEventType.OpenWizard, QueryEventType.PlayFull, QueryEventType.PlayInsert, QueryEventType.PlayPartial,
            QueryEventType.CloseWizard, QueryEventType.TableDefine, QueryEventType.CreateInputScreen,
            QueryEventType.OnRangeSave, QueryEventType.Save, QueryEventType.TableForm, QueryEventType.GenerateData,
            QueryEventType.Close,
        };

        [Fact]
        public void EachEventTheEditorRaisesReachesThePluginCaseOfItsCommand()
        {
            // raised event -> the case that sends its command (PLAY, GETRANGEVALUE, TABLE_DEFINE,
            // CREATE_INPUT_SCREEN, TABLE_FORM, GENERATE_DATA, ClOSE)
            Assert.Equal(QueryEventType.PlayFull, QueryEventType.LISTPLAY);
            Assert.Equal(QueryEventType.PlayInsert, QueryEventType.OLAPPLAY);
            Assert.Equal(QueryEventType.OnRangeSave, QueryEventType.EXCEL);
            Assert.Equal(QueryEventType.TableDefine, QueryEventType.TableDefineCompleted);
            Assert.Equal(QueryEventType.CreateInputScreen, QueryEventType.CreateInputCompleted);
            Assert.Equal(QueryEventType.TableForm, QueryEventType.TableFormCompleted);
            Assert.Equal(QueryEventType.GenerateData, QueryEventType.GenerateDataCompleted);
            Assert.Equal(QueryEventType.Close, QueryEventType.WindowClosed);
            Assert.Equal(PluginCases.Length, PluginCases.Distinct().Count());

            // The none play, the query run, the editor's unload (the window is closing already) and
            // its other notices reach no case.
            foreach (var other in new[] { QueryEventType.NONE, QueryEventType.SQL, QueryEventType.QueryEditorClosed,
                QueryEventType.DataSourceSaved, QueryEventType.ConnectionChanged, QueryEventType.ExportingComplete })
                Assert.DoesNotContain(other, PluginCases);

            // Sent by name (either of the two), the play type reads back as itself: only the OLAP play is a pivot.
            foreach (var play in new[] { QueryEventType.LISTPLAY, QueryEventType.OLAPPLAY })
                Assert.Equal(play, (QueryEventType)Enum.Parse(typeof(QueryEventType), play.ToString()));
            Assert.Equal(QueryEventType.OLAPPLAY, (QueryEventType)Enum.Parse(typeof(QueryEventType), "PlayInsert"));
        }

        [Fact]
        public void TheTableCommandsXmlIsReadByTheHost()
        {
            // A table's columns as the editor has them for TABLE_DEFINE / CREATE_INPUT_SCREEN (#M09 with PK_POSITION added).
            var columns = new DataTable();
            foreach (var name in new[] { "COLUMN_NAME", "COLUMN_DESC", "DATA_TYPE_DESC", "NULLABLE", "ATTR_KEY_YESNO", "PK_POSITION" })
                columns.Columns.Add(name);
            columns.Rows.Add("ID", "Order", "int(11)", "N", "Y", "1");
            columns.Rows.Add("NOTE", "", "varchar(40)", "Y", "N", null);
            var tag = new TableInfoRequestTag("ixriria_sales", "", "ORDERS", "ORDERS", QueryEventType.TableDefineCompleted, "Orders");

            TableInfo table = TableInfo.Deserialize(XmlGenerator.GenerateTableInfoXml(tag, columns));

            Assert.Equal(new object[] { "ORDERS", "Orders", "ixriria_sales" }, new object[] { table.Name, table.Description, table.Owner });
            Assert.Equal(new[] { "ID 1 1 False System.Int32", "NOTE 2 0 True System.String" },
                table.Fields.Select(f => f.Name + " " + f.Position + " " + f.PKPosition + " " + f.IsNull + " " + f.DataType).ToArray());
        }
    }
}
