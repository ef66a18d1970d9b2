/*
 * Describes an XML-serializable data source and the column and parameter entries it holds, all
 * built on KeyValueItem. A DataSource keeps its name in the inherited Key and its description in
 * the inherited Value, so Name and Description are aliases marked XmlIgnore. Columns and Params
 * are KeyValueCollection lists created in the constructor. AddColumn wraps a name, description and
 * type in a DataSourceColumn and appends it, and RemoveColumn deletes an entry by key.
 * DataSourceColumn and DataSourceParam likewise expose Key and Value through read-only aliases and
 * add a type attribute.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using MCV.MATRIX;
using MCV.Collection;

namespace MCV.Model
{
    [XmlType("DataSource")]
    public class DataSource : KeyValueItem, IDataSource
    {

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It chains to the two-argument one,
        /// so Columns and Params exist before any column is added.
        /// </summary>
        public DataSource()
            : this("", "")
        {
        }

        public DataSource(string key, string name)
            : base(key, name)
        {
            // Because both lists are created here, ClearColumns, AddColumn and RemoveColumn use
            // Columns without a null check, unless null is later assigned through the public
            // setter.
            Columns = new KeyValueCollection();
            Params = new KeyValueCollection();
        }

        [XmlIgnore]
        public string Name
        {
            get { return this.Key; }
            set { this.Key = value; }
        }


        /// <summary>
        /// 説明
        /// </summary>
        [XmlIgnore]
        public string Description
        {
            get { return this.Value; }
            set { this.Value = value; }
        }


        /// <summary>
        /// タイプ
        /// </summary>
        [XmlAttribute()]
        public enDataSourceType DataSourceType { get; set; }

        [XmlAttribute()]
        public string ConnectionCode { get; set; }
        [XmlElement()]
        public string MetaView { get; set; }
        [XmlElement()]
        public string SQL { get; set; }
        /// <summary>
        /// This property is excluded from XML, so its value does not survive a save and reload.
        /// </summary>
        [XmlIgnore()]
        public string CommonSourceType { get; set; }


        [XmlArray()]
        public KeyValueCollection Columns { get; set; }
        public void ClearColumns()
        {
            this.Columns.Clear();
        }
        /// <summary>
        /// カラム追加
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="type"></param>
        public DataSourceColumn AddColumn(string name, string description, enColumnDataType type)
        {
            // The new column is returned so the caller can adjust it after it is in the list.
            DataSourceColumn column = new DataSourceColumn(name, description, type);

            this.Columns.Add(column);

            return column;
        }
        /// <summary>
        /// カラム追加
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        public DataSourceColumn AddColumn(string name, string description)
        {
            // Behaves like the three-argument overload with the type fixed to
            // enColumnDataType.String.
            DataSourceColumn column = new DataSourceColumn(name, description, enColumnDataType.String);

            this.Columns.Add(column);

            return column;
        }

        /// <summary>
        /// カラム削除
        /// </summary>
        /// <param name="name"></param>
        public void RemoveColumn(string name)
        {
            // The ContainsKey test makes removing an absent name a no-op.
            if (this.Columns.ContainsKey(name))
            {
                this.Columns.RemoveKey(name);
            }
        }

        /// <summary>
        /// ユーザー条件パラメータ
        /// </summary>
        [XmlArray()]
        public KeyValueCollection Params { get; set; }

        /// <summary>
        /// Returns the Key, so lists and editors that call ToString show the source's name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    [XmlType("DataSourceColumn")]
    public class DataSourceColumn : KeyValueItem
    {
        /// <summary>
        /// The parameterless constructor is for XmlSerializer, and DataType keeps its enum default
        /// until it is set.
        /// </summary>
        public DataSourceColumn()
            : this("", "")
        {

        }

        public DataSourceColumn(string key, string name)
            : base(key, name)
        {
        }

        public DataSourceColumn(string key, string name, enColumnDataType type)
            : base(key, name)
        {
            this.DataType = type;
        }

        /// <summary>
        /// XmlSerializer skips read-only properties, so ColumnName and Description are never
        /// written to XML themselves.
        /// </summary>
        public string ColumnName
        {
            get { return this.Key; }
        }

        public string Description
        {
            get { return this.Value; }
        }

        /// <summary>
        /// 型
        /// </summary>
        [XmlAttribute()]
        public enColumnDataType DataType { get; set; }

    }

    [XmlType("DataSourceParam")]
    public class DataSourceParam : KeyValueItem
    {
        public DataSourceParam()
            : this("", "")
        {

        }

        public DataSourceParam(string key, string name)
            : base(key, name)
        {
        }

        /// <summary>
        /// Like DataSourceColumn, but the attribute holds an enParamType, and the key alias is also
        /// called ColumnName.
        /// </summary>
        public DataSourceParam(string key, string name, enParamType type)
            : base(key, name)
        {
            this.ParamType = type;
        }

        public string ColumnName
        {
            get { return this.Key; }
        }

        public string Description
        {
            get { return this.Value; }
        }

        /// <summary>
        /// 型
        /// </summary>
        [XmlAttribute()]
        public enParamType ParamType { get; set; }

    }

}
