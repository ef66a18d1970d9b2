using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;

namespace IXRIRIA.Tests.Diagram
{
    /// <summary>Tables as the schema tree hands them to the diagram, and a diagram on a shown form.</summary>
    static class Tables
    {
        public static TableInfo Table(string name, string key, params string[] fields)
        {
            TableInfo table = new TableInfo { Code = "HR." + name, Name = name, Owner = "HR", Description = name.ToLower(), PhysicalCode = "HR." + name, Type = enMetaType.Table, TableType = enTableType.table };
            foreach (string fieldName in new[] { key }.Concat(fields))
            {
                TableFieldInfo field = new TableFieldInfo(table.Code + "." + fieldName, fieldName) { Description = fieldName.ToLower(), PhysicalCode = fieldName, DataType = enDataType.nchar };
                if (fieldName == key) field.KeyPosition = 1;
                table.AddField(field);
                if (fieldName == key) table.KeyFields.Add(field);
            }
            return table;
        }

        public static DiagramControl ShowDiagram(out Form form)
        {
            form = new Form { ClientSize = new Size(900, 600) };
            DiagramControl diagram = new DiagramControl { Dock = DockStyle.Fill, Version = "3.1" };
            form.Controls.Add(diagram);
            form.Show();
            Application.DoEvents();
            return diagram;
        }

        /// <summary>EMP (DEPT_ID, NAME) and DEPT (DEPT_ID, DNAME) side by side on a shown diagram.</summary>
        public static DiagramControl ShowEmpAndDept(out Form form, out TableInfo emp, out TableInfo dept)
        {
            DiagramControl diagram = ShowDiagram(out form);
            emp = Table("EMP", "DEPT_ID", "NAME");
            dept = Table("DEPT", "DEPT_ID", "DNAME");
            diagram.AddTable(emp, new Point(40, 40));
            diagram.AddTable(dept, new Point(400, 40));
            return diagram;
        }
    }
}
