using IXRIRIA.MATRIX6.DesignerModule.Common;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// Data 데이터소스 정의파일에서 Table 엘리먼트를 표현하다.
    /// </summary>
    public class TableInfo
    {
        //xml Element: Column 
        private List<Field> _fields;

        /// <summary>
        /// Table의 이름 (xsd에 Shema name이라고 표현되어 있음)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Table의 설명
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Table의 유형을 반환한다.
        /// Tables -> "T", Views -> "V", Materialized Views -> "M" SYNONYM -> "SYNONYM"
        /// </summary>
        public string TableType { get; set; }

        /// <summary>
        /// Table에 등록된 Field 목록.
        /// </summary>
        public List<Field> Fields { get { return _fields; } }

        /// <summary>
        /// Table의 소유자
        /// </summary>
        public string Owner { get; set; }

        /// <summary>
        /// Table이 속한 DB연결 코드와 이름을 반환한다.
        /// </summary>
        public string ConnectionCode { get; set; }
        public string ConnectionName { get; set; }

        public string CRUDFlag { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Data 데이터 소스에 포함된 Table 정의를 표현한다.
        /// </summary>
        public TableInfo()
        {
            // Fields has no setter, so this list is the only instance, and Deserialize fills it
            // directly.
            _fields = new List<Field>();
        }

        /// <summary>
        /// XML로 만들어진 "Table" element를 파싱하여 TableInfo 객체를 반환한다.
        /// </summary>
        /// <param name="xmlText"></param>
        /// <returns></returns>
        public static TableInfo Deserialize(string xmlText)
        {
            TableInfo tableInfo = new TableInfo();

            XDocument document = XDocument.Parse(xmlText);
            XElement tableElement = document.Element("Table");
            // Name is required: a missing attribute throws here, while every other table attribute
            // falls back to an empty string.
            tableInfo.Name = tableElement.Attribute("Name").Value;
            tableInfo.Description = tableElement.GetAttribute<string>("Description", "");
            tableInfo.Owner = tableElement.GetAttribute<string>("Owner", "");
            tableInfo.ConnectionCode = tableElement.GetAttribute<string>("ConnectionCode", "");
            tableInfo.ConnectionName = tableElement.GetAttribute<string>("ConnectionName", "");

            // Descendants collects Column elements at any depth under the document, not only
            // direct children of Table.
            foreach (var element in document.Descendants("Column"))
            {
                Field field = new Field();
                field.Position = element.GetAttribute<int>("Pos", 0);
                field.PKPosition = element.GetAttribute<int>("PK_Pos", 0);
                field.Name = element.GetAttribute<string>("Col_Name", "");
                field.Description = element.GetAttribute<string>("Col_Description", "");
                field.DataTypeDesc = element.GetAttribute<string>("Col_Type", "");
                field.IsNull = element.GetAttribute<bool>("IsNull", false);

                //스키마에 정의된 데이터type 문자열을 분석해 C#의 Type객체로 설정한다.
                field.DataType = GetDataType(field.DataTypeDesc);

                tableInfo._fields.Add(field);
            }
            return tableInfo;
        }

        /// <summary>
        /// 스키마에 정의된 데이터 타입 문자열을 분석해 C#의 Type 객체 형식으로 만들어 반환한다.
        /// </summary>
        /// <param name="typeDesc"></param>
        public static Type GetDataType(string typeDesc)
        {
            // Any description that matches no check, including an empty string, stays string.
            Type type = typeof(string);
            // Matching is case-insensitive substring search, not whole-word, so "varchar2" and
            // "nchar" both hit the "char" check.
            string lowText = typeDesc.ToLower();
            // Checks run in order and the first match wins, so "datetime" and "timestamp" become
            // DateTime, and so does any type that merely contains "date" or "time".
            if (lowText.IndexOf("date") >= 0 || lowText.IndexOf("time") >= 0)
            {
                type = typeof(DateTime);
            }
            else if (lowText.IndexOf("char") >= 0)
            {
                type = typeof(string);
            }
            else if (lowText.IndexOf("double") >= 0)
            {
                type = typeof(Double);
            }
            else if (lowText.IndexOf("number") >= 0 || lowText.IndexOf("numeric") >= 0 || lowText.IndexOf("decimal") >= 0)
            {
                type = typeof(decimal);
            }
            else if (lowText.IndexOf("int") >= 0)
            {
                // Only reached when no earlier check matched, so "int" inside a name already
                // caught above, such as "interval" containing "time"? no, "point" or "integer",
                // maps to int only here.
                type = typeof(int);
            }
            return type;
        }
    }
}
