using System;
using System.Data;

namespace IXRIRIA.WPF.QueryEditor.Models
{
    /// <summary>
    /// Plain copy of one column's schema, detached from any DataTable. The parameterless
    /// constructor leaves DataType null, IsNull true and DefaultValue an empty string, so code
    /// reading DataType must allow for null.
    /// </summary>
    public class Column
    {
        /// <summary>
        /// The column name.
        /// </summary>
        private string name = string.Empty;

        /// <summary>
        /// The column caption.
        /// </summary>
        private string caption = string.Empty;

        /// <summary>
        /// The column maximum length.
        /// </summary>
        private int maxLength = 0;

        /// <summary>
        /// The column data type.
        /// </summary>
        private Type dataType = null;

        /// <summary>
        /// Column is unique or not.
        /// </summary>
        private bool isUnique = false;

        /// <summary>
        /// Column allows nulls.
        /// </summary>
        private bool isNull = true;

        /// <summary>
        /// The column default value.
        /// </summary>
        private object defaultValue = string.Empty;

        #region Default Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public Column() { }

        #endregion


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="column">The DataColumn from DataTable.</param>
        public Column(DataColumn column)
        {
            // Values are copied once here, so later changes to the DataColumn do not reach this
            // object. A null column throws NullReferenceException before any field is set.
            // MaxLength takes the DataColumn's value, which is -1 when no limit was set.
            this.name = column.ColumnName;
            this.caption = column.Caption;
            this.maxLength = column.MaxLength;
            this.dataType = column.DataType;
            this.isUnique = column.Unique;
            this.isNull = column.AllowDBNull;
            // For a DataColumn with no default this is DBNull.Value, not the empty string the
            // parameterless constructor leaves, so a test for "no default" must handle both.
            this.defaultValue = column.DefaultValue;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The column name.</param>
        /// <param name="caption">The column caption.</param>
        /// <param name="maxLength">The column maximum length.</param>
        /// <param name="dataType">The column data type.</param>
        /// <param name="isUnique">Column is unique or not.</param>
        /// <param name="isNull">Column allows nulls.</param>
        /// <param name="defaultValue">The column default value.</param>
        public Column(string name,
                      string caption,
                      int maxLength,
                      Type dataType,
                      bool isUnique,
                      bool isNull,
                      object defaultValue)
        {
            // No checks are made: a null name, caption or dataType is stored as given.
            this.name = name;
            this.caption = caption;
            this.maxLength = maxLength;
            this.dataType = dataType;
            this.isUnique = isUnique;
            this.isNull = isNull;
            this.defaultValue = defaultValue;
        }

        /// <summary>
        /// The column name.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// The column caption.
        /// </summary>
        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; }
        }

        /// <summary>
        /// The column maximum length.
        /// </summary>
        public int MaxLength
        {
            get { return this.maxLength; }
            set { this.maxLength = value; }
        }

        /// <summary>
        /// The column data type.
        /// </summary>
        public Type DataType
        {
            get { return this.dataType; }
            set { this.dataType = value; }
        }

        /// <summary>
        /// Column is unique or not.
        /// </summary>
        public bool IsUnique
        {
            get { return this.isUnique; }
            set { this.isUnique = value; }
        }

        /// <summary>
        /// Column allows nulls.
        /// </summary>
        public bool IsNull
        {
            get { return this.isNull; }
            set { this.isNull = value; }
        }

        /// <summary>
        /// The column default value.
        /// </summary>
        public object DefaultValue
        {
            get { return this.defaultValue; }
            set { this.defaultValue = value; }
        }
    }
}
