/*
 * Holds one column's name, text value, type and key flag, and renders the value as a SQL literal
 * for the statements QueryDataPacket builds. Each constructor stores any object value as its
 * Convert.ToString text, so the value is always kept as a string. GetValue then uses the column
 * type to decide whether the text goes out unquoted, quoted or as NULL.
 */
using System;
using System.Globalization;
using IxriRia.Meta.Base;
using System.Windows.Forms;

namespace IxriRia.Meta.Biz
{
    /**
     * Column 명
     * Column 값
     * Column 타입
     * Where 절
     */
    
    public class ColumnItem:BaseItem
    {
        string _columnName="";
        string _columnValue="";
        ColumnType _columnDataType = ColumnType.String;
        bool _keyField = false;

        public ColumnItem()
            : base() {
        }

        public ColumnItem(string id)
            : base(id) {
        }

        /// <summary>
        /// Unlike the overloads below, this passes only the column name to the base constructor. A
        /// null value becomes an empty string through Convert.ToString, and GetValue later turns
        /// that into NULL for Numeric and DateTime columns.
        /// </summary>
        public ColumnItem(string columnName, object columnValue)
            : base(columnName) {
            this.ColumnName = columnName;
            this.ColumnValue = Convert.ToString(columnValue);
            this.ColumnDataType = ColumnType.String;
            this.KeyField = false;
        }

        public ColumnItem(string columnName, object columnValue, bool isKeyField)
            : base(columnName, columnName) {
            this.ColumnName = columnName;
            this.ColumnValue = Convert.ToString(columnValue);
            this.ColumnDataType = ColumnType.String;
            this.KeyField = isKeyField;
        }

        public ColumnItem(string columnName, object columnValue, ColumnType type)
            : base(columnName, columnName) {
            this.ColumnName = columnName;
            this.ColumnValue = Convert.ToString(columnValue);
            this.ColumnDataType = type;
            this.KeyField = false;
        }

        public ColumnItem(string columnName, object columnValue, ColumnType type,bool isKeyField)
            : base(columnName, columnName) {
            this.ColumnName = columnName;
            this.ColumnValue = Convert.ToString(columnValue);
            this.ColumnDataType = type;
            this.KeyField = isKeyField;
        }

        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }
        public string ColumnValue
        {
            get { return _columnValue; }
            set { _columnValue = value; }
        }
        public ColumnType ColumnDataType
        {
            get { return _columnDataType; }
            set { _columnDataType = value; }
        }

        /// <summary>
        /// QueryDataPacket puts key columns into the WHERE clause of updates and deletes instead of
        /// the SET list.
        /// </summary>
        public bool KeyField
        {
            get { return _keyField; }
            set { _keyField = value; }
        }

        QueryDataPacket FDataPacketRow = null;
        public QueryDataPacket DataPacketRow
        {
            get { return this.FDataPacketRow; }
            set { this.FDataPacketRow = value; }
        }


        /// <summary>
        /// A null value is first replaced by an empty string in the property itself, so this call
        /// can change the object.
        /// </summary>
        public string GetValue() {
            if (this.ColumnValue == null) ColumnValue = "";
            // A blank value gives NULL. The word NULL, or text that parses as an invariant-culture
            // decimal with optional sign, point and exponent, is passed through trimmed: " -1.5e3
            // " gives -1.5e3. Text that fails to parse, such as "1,000", falls back to a quoted
            // string.
            if (_columnDataType == ColumnType.Numeric) {
                decimal parsed;
                if (String.IsNullOrEmpty(ColumnValue.Trim()))
                    return "NULL";
                else if (ColumnValue.Trim() == "NULL" || decimal.TryParse(ColumnValue.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parsed))
                    return ColumnValue.Trim();
                else
                    return "'" + ColumnValue.Trim().Replace("'", "''") + "'";
            }
            else if (_columnDataType == ColumnType.DateTime) {
                // DateTime values that are not blank are returned untrimmed and unquoted, so the
                // stored text must already be a valid SQL expression or literal.
                if (String.IsNullOrEmpty(ColumnValue.Trim()))
                    return "NULL";
                else
                    return ColumnValue;
            }
            else {
                // Any other type is trimmed and single-quoted, with embedded quotes doubled, so
                // it's becomes 'it''s'.
                return "'"+ColumnValue.Trim().Replace("'", "''")+"'";
            }
        }
    }
}
