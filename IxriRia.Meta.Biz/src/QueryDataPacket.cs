/*
 * Describes one row change against one table and writes it as an INSERT, UPDATE or DELETE
 * statement from its ColumnItem list. Each column renders its own value through
 * ColumnItem.GetValue, and the KeyField flag decides whether a column goes into the WHERE clause.
 * QueryDataCollectionPacket picks which method to call from WorkType.
 */
using System;
using IxriRia.Meta.Base;
using System.Windows.Forms;

namespace IxriRia.Meta.Biz
{
    public class QueryDataPacket:BaseItem
    {
        WorkType _workType;
        string _tableName = "";
        BaseItemCollection _columns = new BaseItemCollection();

        /// <summary>
        /// The parameterless and table constructors call CreateUniqueKey, while the id constructors
        /// keep the id they are given.
        /// </summary>
        public QueryDataPacket()
            : base() {
            base.CreateUniqueKey();
        }


        public QueryDataPacket(string tblNm,WorkType wt)
            : base() {
            base.CreateUniqueKey();
            this._tableName = tblNm;
            this._workType = wt;
        }

        public QueryDataPacket(string id)
            : base(id) {
        }

        public QueryDataPacket(string id, string name)
            : base(id, name) {
        }

        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }

        public WorkType WorkType
        {
            get { return _workType; }
            set { _workType = value; }
        }

        public BaseItemCollection Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        /// <summary>
        /// Lists every column in order. Columns A as String "x" and B as Numeric "" give INSERT
        /// INTO T (A,B) VALUES('x',NULL). At least one column is needed, because the trailing comma
        /// is cut with Substring and an empty list would throw.
        /// </summary>
        public string GetInsertQuery()
        {
            string strSql = "INSERT INTO {0} ({1}) VALUES({2})";
            string strCols = "";
            string strVals = "";

            foreach (ColumnItem column in this._columns)
            {
                strCols += column.ColumnName + ",";
                strVals += column.GetValue() + ",";
            }
            strCols = strCols.Substring(0, strCols.Length - 1);
            strVals = strVals.Substring(0, strVals.Length - 1);
            return String.Format(strSql, this._tableName, strCols, strVals);
        
        }

        /// <summary>
        /// Non-key columns form the SET list, and key columns form the WHERE clause joined by AND.
        /// Column A "x" with key ID as Numeric "10" gives UPDATE T SET  A='x' WHERE  ID=10. At
        /// least one non-key column is needed for the comma trimming to succeed.
        /// </summary>
        public string GetUpdateQuery()
        {

            string strSql = "UPDATE {0} SET {1} WHERE {2}";
            string strData = "";
            string strWhere = "";
            bool xxx_bf = false; // Where 을 넣은 이후인지 플래그
            foreach (ColumnItem column in this._columns)
            {
                if (column.KeyField) {
                    if (xxx_bf == false)
                        strWhere += String.Format(" {0}={1}", column.ColumnName, column.GetValue()); //where key1=10 
                    else
                        strWhere += String.Format(" AND {0}={1}", column.ColumnName, column.GetValue()); //ex)  a1=10 and key2 =20
                    xxx_bf = true;
                }
                else {
                    strData += String.Format(" {0}={1},", column.ColumnName, column.GetValue()); 
                }
            }
            strData = strData.Substring(0, strData.Length - 1);
            return String.Format(strSql, this._tableName, strData, strWhere); 
        }
        /// <summary>
        /// Builds the WHERE clause from key columns only, as GetUpdateQuery does, and ignores all
        /// other columns.
        /// </summary>
        public string GetDeleteQuery()
        {

            string strSql = "DELETE FROM {0} WHERE {1}";
            string strWhere = "";
            bool xxx_bf = false; // Where 을 넣은 이후인지 플래그
            foreach (ColumnItem column in this._columns)
            {
                if (column.KeyField) {
                    if (xxx_bf == false)
                        strWhere += String.Format(" {0}={1}", column.ColumnName, column.GetValue()); //where key1=10 
                    else
                        strWhere += String.Format(" AND {0}={1}", column.ColumnName, column.GetValue()); //ex)  a1=10 and key2 =20
                    xxx_bf = true;
                }
            }
            return String.Format(strSql, this._tableName, strWhere);
        }
    }
}
