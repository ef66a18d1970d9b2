using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Windows.Forms;
using IXRIRIA.ZENRELIO.Core;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using Xunit;

namespace IXRIRIA.Tests.Diagram
{
    [Collection("Diagram")]
    public class DiagramControlTests
    {
        [Fact]
        public void TablesAreAddedLinkedRemovedAndTheRemovalIsUndone()
        {
            Form form;
            DiagramControl diagram = Tables.ShowDiagram(out form);
            TableInfo emp = Tables.Table("EMP", "DEPT_ID", "NAME", "EMP_ID");
            TableInfo dept = Tables.Table("DEPT", "DEPT_ID", "DNAME");
            diagram.AddTable(emp, new Point(40, 40));
            diagram.AddTable(dept, new Point(400, 40));
            Assert.Equal(2, diagram.Document.Tables.Count);
            Assert.Equal(2, diagram.Document.Model.CurrentPage.Shapes.Count);

            LinkInfo link = diagram.AddLink(emp.Fields["HR.EMP.NAME"], dept.Fields["HR.DEPT.DNAME"], enJoinType.LeftOuter, false);
            Assert.NotNull(link);
            // The key fields of the same name are joined too, with the join type of the dragged link.
            Assert.Equal(2, diagram.Document.Links.Count);
            Assert.Contains(diagram.Document.Links, l => l.FromFieldCode == "HR.EMP.DEPT_ID" && l.ToFieldCode == "HR.DEPT.DEPT_ID" && l.JoinType == enJoinType.leftOuter);
            // DEPT lies to the right, so the line runs from the right side of EMP to the left side of DEPT.
            Assert.Same(emp.Fields["HR.EMP.NAME"].Shape.RightConnector, link.Connection.From.AttachedTo);
            Assert.Same(dept.Fields["HR.DEPT.DNAME"].Shape.LeftConnector, link.Connection.To.AttachedTo);

            diagram.RemoveTable(dept);
            Assert.Single(diagram.Document.Tables);
            Assert.Empty(diagram.Document.Links);
            Assert.Empty(emp.Links);

            diagram.Controller.UndoManager.Undo();
            Assert.Equal(2, diagram.Document.Tables.Count);
            Assert.Equal(2, diagram.Document.Links.Count);
            Assert.Same(dept.Shape, diagram.Document.Model.CurrentPage.Shapes[1]);
            diagram.Controller.UndoManager.Redo();
            Assert.Single(diagram.Document.Tables);
            form.Dispose();
        }

        [Fact]
        public void ATableWhoseFieldsAreReadAgainKeepsEachJoinOnceOnItsCurrentFields()
        {
            Form form;
            DiagramControl diagram = Tables.ShowDiagram(out form);
            TableInfo emp = Tables.Table("EMP", "EMP_ID", "NAME");
            TableInfo dept = Tables.Table("DEPT", "DEPT_ID", "DNAME");
            diagram.AddTable(emp, new Point(40, 40));
            diagram.AddTable(dept, new Point(400, 40));
            diagram.AddLink(emp.Fields["HR.EMP.EMP_ID"], dept.Fields["HR.DEPT.DEPT_ID"], enJoinType.inner, true);
            diagram.AddLink(emp.Fields["HR.EMP.NAME"], dept.Fields["HR.DEPT.DNAME"], enJoinType.inner, true);

            // The loader's answer to a field refresh (ReRead): EMP_ID stays the same field, NAME comes back as a new one.
            emp.RemoveFields(emp.Fields["HR.EMP.NAME"]);
            emp.AddField(new TableFieldInfo("HR.EMP.NAME", "NAME") { Description = "name", PhysicalCode = "NAME", DataType = enDataType.nchar });
            emp.TableFieldState = enExecuteState.ReRead;
            typeof(DiagramControl).GetMethod("addTableShape", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(diagram, new object[] { emp, new DataLoaderParamInfo(diagram, Point.Empty) });

            Assert.Equal(2, diagram.Document.Links.Count);
            Assert.All(diagram.Document.Links, l => Assert.Same(emp.Fields[l.FromFieldCode], l.From));
            Assert.Equal(2, diagram.Document.Model.Paintables.OfType<LinkConnection>().Count());
            Assert.Equal(2, emp.Links.Count);
            Assert.Equal(2, dept.Links.Count);
            form.Dispose();
        }

        [Fact]
        public void TheDiagramXmlOpensAgainAfterANewDocument()
        {
            Form form;
            DiagramControl diagram = Tables.ShowDiagram(out form);
            TableInfo emp = Tables.Table("EMP", "EMP_ID", "DEPT_NO", "NAME");
            TableInfo dept = Tables.Table("DEPT", "DEPT_ID", "DNAME");
            diagram.AddTable(emp, new Point(40, 40));
            diagram.AddTable(dept, new Point(400, 60));
            diagram.AddLink(emp.Fields["HR.EMP.DEPT_NO"], dept.Fields["HR.DEPT.DEPT_ID"], enJoinType.RightOuter, true, false);
            emp.Fields["HR.EMP.NAME"].Shape.Checked = true;
            diagram.Document.SQLSyntaxType = enSQLSyntaxType.ANSI;
            string xml = diagram.Document.GetXmlString();

            diagram.NewDocument();
            Assert.Empty(diagram.Document.Tables);
            Assert.Empty(diagram.Document.Model.Paintables);

            diagram.OpenDocumentByXML(xml);
            Assert.Equal(new[] { "HR.EMP", "HR.DEPT" }, diagram.Document.Tables.Select(t => t.Code));
            TableInfo opened = diagram.Document.Tables["HR.EMP"];
            Assert.True(opened.Fields["HR.EMP.NAME"].Checked);
            Assert.Equal(new Point(40, 40), opened.Shape.Rectangle.Location);
            LinkInfo link = Assert.Single(diagram.Document.Links);
            Assert.Equal(enJoinType.rightOuter, link.JoinType);
            Assert.Same(opened.Fields["HR.EMP.DEPT_NO"], link.From);
            Assert.Contains(link.Connection, diagram.Document.Model.Paintables);
            Assert.Equal(enSQLSyntaxType.ANSI, diagram.Document.SQLSyntaxType);
            form.Dispose();
        }

        [Fact]
        public void ASavedDiagramWithASortOpensWithTheSameQueryAndItsTitleAndFieldsInTheirBox()
        {
            Form form;
            DiagramControl diagram = Tables.ShowDiagram(out form);
            TableInfo emp = Tables.Table("EMP", "EMP_ID", "NAME");
            diagram.AddTable(emp, new Point(240, 160));
            emp.Fields["HR.EMP.NAME"].Shape.Checked = true;
            diagram.Document.SortColumns.Add(emp.Fields["HR.EMP.NAME"]);
            QueryHelper helper = QueryHelperFactory.getQueryHelper(enDBType.DBMaria, "HR");
            helper.Document = diagram.Document;
            string sql = helper.BuildQuery();
            Assert.Matches(@"ORDER BY\s+T1\.NAME ASC", sql);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mqb");
            diagram.SaveAs(file);

            diagram.NewDocument();
            diagram.Open(file);
            File.Delete(file);
            helper.Document = diagram.Document;
            Assert.Equal(sql, helper.BuildQuery());
            TableShape shape = diagram.Document.Tables["HR.EMP"].Shape;
            Assert.Equal(new Point(240, 160), shape.Rectangle.Location);
            // The shape icon the title is drawn beside, the folders and the fields' boxes lie in the table's box.
            Assert.True(shape.NormalFields.Rectangle.Top > shape.KeyFields.Rectangle.Bottom);
            Assert.All(shape.Children, material => Assert.True(shape.Rectangle.Contains(material.Rectangle), material + " " + material.Rectangle + " outside " + shape.Rectangle));
            form.Dispose();
        }

        static void Send(Control control, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void TheMouseChecksAFieldAndSelectsATableThatDeleteRemovesAndCtrlZBringsBack()
        {
            Form form;
            DiagramControl diagram = Tables.ShowDiagram(out form);
            TableInfo emp = Tables.Table("EMP", "EMP_ID", "NAME");
            diagram.AddTable(emp, new Point(40, 40));
            TableFieldInfo changed = null;
            diagram.OnFieldStateChange += (s, e) => changed = e.TableFields[0];
            TableShape selected = null;
            diagram.OnSelectionChanged += (s, e) => selected = e.Table;

            Point box = emp.Fields["HR.EMP.NAME"].Shape.CheckBoxIcon.Rectangle.Location;
            box.Offset(4, 4);
            Send(diagram, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, box.X, box.Y, 0));
            Assert.True(emp.Fields["HR.EMP.NAME"].Checked);
            Assert.Same(emp.Fields["HR.EMP.NAME"], changed);
            Assert.Same(emp.Shape, selected);

            Send(diagram, "OnKeyDown", new KeyEventArgs(Keys.Delete));
            Assert.Empty(diagram.Document.Tables);
            Assert.Empty(diagram.Document.Model.Paintables);
            Send(diagram, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Z));
            Assert.Same(emp, Assert.Single(diagram.Document.Tables));
            Assert.Contains(emp.Shape, diagram.Document.Model.Paintables);
            form.Dispose();
        }

        [Fact]
        public void TheTablePropertiesShowANotEqualJoinFromItsToTableAsStored()
        {
            Form form;
            DiagramControl diagram = Tables.ShowDiagram(out form);
            TableInfo emp = Tables.Table("EMP", "DEPT_ID", "NAME");
            TableInfo dept = Tables.Table("DEPT", "DEPT_ID");
            diagram.AddTable(emp, new Point(40, 40));
            diagram.AddTable(dept, new Point(400, 40));
            diagram.AddLink(emp.Fields["HR.EMP.DEPT_ID"], dept.Fields["HR.DEPT.DEPT_ID"], enJoinType.inner, false).Operator = "<>";

            FormTableProperty properties = new FormTableProperty(diagram, dept.Shape, diagram.Document.Tables, false);
            object keyOperator = typeof(FormTableProperty).GetField("cboKeyOperator", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(properties);
            Assert.Equal("<>", ((DevExpress.XtraEditors.ImageComboBoxEdit)keyOperator).EditValue);
            properties.Dispose();
            form.Dispose();
        }

        [Fact]
        public void EditFromTheToTableKeepsTheOuterSideOfTheJoin()
        {
            Form form;
            TableInfo emp, dept;
            DiagramControl diagram = Tables.ShowEmpAndDept(out form, out emp, out dept);
            diagram.AddLink(emp.Fields["HR.EMP.DEPT_ID"], dept.Fields["HR.DEPT.DEPT_ID"], enJoinType.leftOuter, true);

            FormTableProperty properties = new FormTableProperty(diagram, dept.Shape, diagram.Document.Tables, false);
            Assert.Equal("rightOuter", MetaUI.MetaUI.Field<DevExpress.XtraEditors.ImageComboBoxEdit>(properties, "cboJoinType").EditValue);
            MetaUI.MetaUI.Call(properties, "btnNewLink_Click", null, EventArgs.Empty);
            // Rebuilt from DEPT's side, the link still keeps every EMP row.
            LinkInfo link = Assert.Single(diagram.Document.Links);
            Assert.Equal("HR.DEPT", link.FromTableCode);
            Assert.Equal(enJoinType.rightOuter, link.JoinType);
            properties.Dispose();
            form.Dispose();
        }

        [Fact]
        public void EditKeepsTheLinkWhenAFieldListHasNoSelectionOrTheFieldsAreLinkedAlready()
        {
            Form form;
            TableInfo emp, dept;
            DiagramControl diagram = Tables.ShowEmpAndDept(out form, out emp, out dept);
            LinkInfo byId = diagram.AddLink(emp.Fields["HR.EMP.DEPT_ID"], dept.Fields["HR.DEPT.DEPT_ID"], enJoinType.inner, true);

            FormTableProperty properties = new FormTableProperty(diagram, emp.Shape, diagram.Document.Tables, false);
            MetaUI.MetaUI.Field<ListBox>(properties, "listPrimaryKeyField").SelectedIndex = -1;
            MetaUI.MetaUI.Call(properties, "btnNewLink_Click", null, EventArgs.Empty);
            Assert.Same(byId, Assert.Single(diagram.Document.Links));
            properties.Dispose();

            // With a second link, Edit on one of them with the other's fields: AddLink refuses the pair, so the
            // edited link is put back and the user told.
            LinkInfo byName = diagram.AddLink(emp.Fields["HR.EMP.NAME"], dept.Fields["HR.DEPT.DNAME"], enJoinType.inner, true);
            properties = new FormTableProperty(diagram, emp.Shape, diagram.Document.Tables, false);
            DevExpress.XtraGrid.Views.Grid.GridView grid = MetaUI.MetaUI.Field<DevExpress.XtraGrid.Views.Grid.GridView>(properties, "grdViewContraintList");
            LinkInfo other = Convert.ToString(grid.GetDataRow(grid.GetSelectedRows()[0])["CODE"]) == byId.Code ? byName : byId;
            bool told = false;
            using (MetaUI.MetaUI.WatchMessageBoxes())
            {
                MetaUI.MetaUI.Field<ListBox>(properties, "listPrimaryKeyField").SelectedItem = other.From;
                MetaUI.MetaUI.Field<ListBox>(properties, "listForeginKeyField").SelectedItem = other.To;
                MetaUI.MetaUI.OnDialog<Form>(box => { told = true; box.DialogResult = DialogResult.OK; }, box => box.GetType().Name == "MessageBoxForm");
                MetaUI.MetaUI.Call(properties, "btnNewLink_Click", null, EventArgs.Empty);
            }
            Assert.True(told);
            Assert.Equal(2, diagram.Document.Links.Count);
            properties.Dispose();
            form.Dispose();
        }
    }
}
