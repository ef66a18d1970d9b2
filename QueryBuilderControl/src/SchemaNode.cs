/*
 * Represents one entry in a schema browser tree and carries the metadata row it was built from.
 * Most constructors take a DataRow, and every constructor picks the node's icon from its category.
 * The getString and getInt helpers read that row, returning "" or 0 for a missing row, a missing
 * column or a null value. UpdateTableInfo uses them to build a TableInfo from this node's row and
 * a TableFieldInfo from each child field node's row. Where codes and types come from depends on
 * the static ConnectionSetting.SchemaServiceType. SetColumnList holds the column list and the
 * primary-key column list, and reports when both have arrived.
 */
using System;
using QueryBuilder.Diagram.Info;
using System.Data;
using IXRIRIA.ZENRELIO.Core;

namespace QueryBuilderControl
{
    /// <summary>
    /// A WinForms tree node that keeps its category, an optional DataRow, an optional table or
    /// field definition, and a cached TableInfo.
    /// </summary>
    public class SchemaNode : System.Windows.Forms.TreeNode
    {
        #region Constructors

        /// <summary>
        /// Without a DataRow, getString returns "" and getInt returns 0 for every column, so
        /// SchemaName, TableName and UpdateTableInfo yield empty values.
        /// </summary>
        public SchemaNode(enNodeType cate, string name) : base(name)
        {
            this.Category = cate;
            this.Data = null;
            // The icon index is the numeric value of the category, so the tree's image list must
            // be ordered to match enNodeType.
            this.SelectedImageIndex = this.ImageIndex = (int)this.Category;
        }

        public SchemaNode(enNodeType cate, string name, DataRow drRow) : base(name)
        {
            this.Category = cate;
            this.Data = drRow;
            this.SelectedImageIndex = this.ImageIndex = (int)this.Category;
        }

        /// <summary>
        /// Only sets Table; Data stays null, so the row-based members see no columns.
        /// </summary>
        public SchemaNode(enNodeType cate, string code, string name, TableInfo info) : base(name)
        {
            this.Category = cate;
            this.SelectedImageIndex = this.ImageIndex = (int)this.Category;
            this.Table = info;
        }

        public SchemaNode(enNodeType cate, string code, string name, TableFieldInfo info)
            : base(name)
        {
            this.Category = cate;
            this.SelectedImageIndex = this.ImageIndex = (int)this.Category;
            this.Field = info;
        }

        /// <summary>
        /// The only constructor that sets PrimaryKeySeq; UpdateTableInfo copies it into a child
        /// field's KeyPosition.
        /// </summary>
        public SchemaNode(enNodeType cate, string name, DataRow drRow, int pkSeq) : base(name)
        {
            this.Category = cate;
            this.Data = drRow;
            this.PrimaryKeySeq = pkSeq;
            this.SelectedImageIndex = this.ImageIndex = (int)this.Category;
        }

        /// <summary>
        /// Also sets the folder kind, which tells apart folder nodes of the same category.
        /// </summary>
        public SchemaNode(enNodeType cate, string name, DataRow drRow, enFolderNodeType type) : base(name)
        {
            this.Category = cate;
            this.Data = null;
            this.Data = drRow;
            this.FoldeType = type;
            this.SelectedImageIndex = this.ImageIndex = (int)this.Category;
        }
        #endregion

        #region Properties
        private enNodeType mCategory;
        /// <summary>
        /// Node 種類
        /// </summary>
        public enNodeType Category
        {
            get { return mCategory; }
            set { mCategory = value; }
        }

        /// <summary>
        /// Set by the TableInfo constructor; this is a separate field from mTableInfo, which
        /// UpdateTableInfo fills.
        /// </summary>
        private TableInfo mTable;
        /// <summary>
        /// 定義
        /// </summary>
        public TableInfo Table
        {
            get { return mTable; }
            set { mTable = value; }
        }

        private TableFieldInfo mField;
        /// <summary>
        /// 定義
        /// </summary>
        public TableFieldInfo Field
        {
            get { return mField; }
            set { mField = value; }
        }

        private DataRow mData;
        /// <summary>
        /// DataRow
        /// </summary>
        public DataRow Data
        {
            get { return mData; }
            set { mData = value; }
        }

        private bool mRefreshed;
        /// <summary>
        /// 是否已經refresh結構並得到成員
        /// </summary>
        public bool Refreshed
        {
            get { return mRefreshed; }
            set { mRefreshed = value; }
        }

        private enFolderNodeType mFolderType;
        /// <summary>
        /// 資料匣Node種類
        /// </summary>
        public enFolderNodeType FoldeType
        {
            get { return mFolderType; }
            set { mFolderType = value; }
        }

        private DataTable mColumnList;
        /// <summary>
        /// 欄位清單
        /// </summary>
        public DataTable ColumnList
        {
            get { return mColumnList; }
            set { mColumnList = value; }
        }

        private DataTable mPKColumnList;
        /// <summary>
        /// 主索引欄位清單
        /// </summary>
        public DataTable PKColumnList
        {
            get { return mPKColumnList; }
            set { mPKColumnList = value; }
        }

        /// <summary>
        /// Stores the column list, or the primary-key column list if isPrimary is true, and returns
        /// true only when the other list is already non-null. Loaded in either order, ColumnList
        /// then PKColumnList, the first call returns false and the second returns true. A null
        /// table is stored as given and counts as not loaded on the next call.
        /// </summary>
        public bool SetColumnList(DataTable table, bool isPrimary)
        {
            if (isPrimary)
            {
                this.PKColumnList = table;

                if (this.ColumnList != null)
                {
                    return true;
                }
            }
            else
            {
                this.ColumnList = table;

                if (this.PKColumnList != null)
                {
                    return true;
                }
            }

            return false;
        }

        private int mPrimaryKeySeq;
        /// <summary>
        /// 主鍵欄位順序
        /// </summary>
        public int PrimaryKeySeq
        {
            get { return mPrimaryKeySeq; }
            set { mPrimaryKeySeq = value; }
        }

        /// <summary>
        /// Only row-backed Schema, Table, View and Synonym nodes return a schema name; every other
        /// category returns "".
        /// </summary>
        public string SchemaName
        {
            get
            {
                switch (this.Category)
                {
                    case enNodeType.Schema:
                        return this.getString("SCHEMA_NAME");
                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:
                        return this.getString("SCHEMA_NAME");
                    default:
                        return "";

                }
            }
        }

        /// <summary>
        /// Table, View and Synonym nodes return TABLE_NAME from the row; other categories return
        /// "".
        /// </summary>
        public string TableName
        {
            get
            {
                switch (this.Category)
                {
                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:
                        return this.getString("TABLE_NAME");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Builds the identifier of a table-like node. Only setting.DBMSSID is read from the
        /// argument; the branch is chosen by the static SchemaServiceType.
        /// </summary>
        public string getMetaEntityCode(ConnectionSetting setting)
        {
            if (ConnectionSetting.SchemaServiceType == enSchemaMethod.ByLinkServer)
            {
                switch (this.Category)
                {
                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:
                        // Joins the data source id, schema and table with dots, e.g. DBMSSID
                        // "DB1", schema "S1", table "T1" gives "DB1.S1.T1".
                        return string.Format("{0}.{1}.{2}", setting.DBMSSID, this.getString("SCHEMA_NAME"), this.getString("TABLE_NAME"));
                    default:
                        return "";

                }
            }
            else
            {
                switch (this.Category)
                {
                    case enNodeType.Table:
                    case enNodeType.View:
                    case enNodeType.Synonym:
                        // With the other schema methods, the row carries the entity code directly.
                        return this.getString("ENTITY_CODE");
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Cache filled by UpdateTableInfo; the TableInfo property can also replace it from
        /// outside.
        /// </summary>
        private TableInfo mTableInfo;

        public TableInfo TableInfo
        {
            get { return mTableInfo; }
            set { mTableInfo = value; }
        }

        /// <summary>
        /// Does nothing for categories other than Table, View and Synonym. The existing TableInfo
        /// object is updated in place, so anything already holding it sees the new values.
        /// </summary>
        public void UpdateTableInfo()
        {
            string sourceType;

            switch (this.Category)
            {
                case enNodeType.Table:
                case enNodeType.View:
                case enNodeType.Synonym:
                    try
                    {
                        if (this.mTableInfo == null)
                        {
                            this.mTableInfo = new TableInfo();
                        }

                        // Empty or missing columns become "" through getString rather than null,
                        // so the Owner.ToUpper() call further down cannot hit a null.
                        this.mTableInfo.ParentCode = this.getString("SCHEMA_NAME");
                        this.mTableInfo.Owner = this.getString("OWNER");
                        this.mTableInfo.Name = this.getString("TABLE_NAME");
                        this.mTableInfo.Description = this.getString("TABLE_DESC");

                        // Sets TableType and a default Type from the node category. The
                        // service-type branch below may overwrite Type but never TableType.
                        switch (this.Category)
                        {
                            case enNodeType.View:
                                this.mTableInfo.TableType = QueryBuilder.Diagram.Info.enTableType.View;
                                this.mTableInfo.Type = enMetaType.View;
                                break;
                            case enNodeType.Synonym:
                                this.mTableInfo.TableType = enTableType.Synonym;
                                this.mTableInfo.Type = enMetaType.Synonym;
                                break;
                            default:
                            case enNodeType.Table:
                                this.mTableInfo.TableType = enTableType.Standard;
                                this.mTableInfo.Type = enMetaType.Table;
                                break;
                        }

                        sourceType = "";

                        if (ConnectionSetting.SchemaServiceType == enSchemaMethod.ByLinkServer)
                        {
                            // Code is owner and table name, e.g. owner "A" and table "B" give
                            // "A.B"; the physical code is the same text.
                            this.mTableInfo.Code = string.Format("{0}.{1}", this.mTableInfo.Owner, this.mTableInfo.Name);
                            this.mTableInfo.PhysicalCode = this.mTableInfo.Code;
                            this.mTableInfo.AuthNo = 2;

                            // The source table type is trimmed and upper-cased before matching.
                            // Any value other than TABLE, VIEW or SYNONYM keeps the Type chosen
                            // from the category above.
                            sourceType = this.getString("TABLE_TYPE").Trim().ToUpper();
                            switch (sourceType)
                            {
                                case "TABLE":
                                    this.mTableInfo.Type = QueryBuilder.Diagram.Info.enMetaType.Table;
                                    break;
                                case "VIEW":
                                    this.mTableInfo.Type = QueryBuilder.Diagram.Info.enMetaType.View;
                                    break;
                                case "SYNONYM":
                                    // A synonym owned by PUBLIC, in any letter case and with
                                    // surrounding spaces, becomes a public synonym.
                                    if (this.mTableInfo.Owner.ToUpper().Trim().Equals("PUBLIC"))
                                    {
                                        this.mTableInfo.Type = QueryBuilder.Diagram.Info.enMetaType.PublicSynonym;
                                    }
                                    else
                                    {
                                        this.mTableInfo.Type = QueryBuilder.Diagram.Info.enMetaType.Synonym;
                                    }
                                    break;
                            }
                        }
                        else if (ConnectionSetting.SchemaServiceType == enSchemaMethod.ByMatrixService || ConnectionSetting.SchemaServiceType == enSchemaMethod.ByMatrixDynamic)
                        {
                            this.mTableInfo.Code = this.getString("ENTITY_CODE");
                            this.mTableInfo.PhysicalCode = this.getString("ENTITY_SOURCE");
                            // The numeric TABLE_TYPE is cast straight to enMetaType; a missing or
                            // null column gives 0.
                            this.mTableInfo.Type = (QueryBuilder.Diagram.Info.enMetaType)this.getInt("TABLE_TYPE");
                            this.mTableInfo.AuthNo = this.getInt("AUTHORITY_NO");
                        }

                        // Fields are rebuilt only when the node has children, so a node with no
                        // children keeps whatever Fields it had before.
                        if (this.Nodes.Count > 0)
                        {
                            InfoCollectionBase<TableFieldInfo> fields;
                            TableFieldInfo field;

                            fields = new InfoCollectionBase<TableFieldInfo>();

                            field = null;

                            // Every child is cast to SchemaNode. Children of other categories,
                            // such as folders, are skipped by the IsTableFileld test.
                            foreach (SchemaNode node in this.Nodes)
                            {
                                if (!node.IsTableFileld)
                                {
                                    continue;
                                }

                                field = new TableFieldInfo();
                                
                                if (ConnectionSetting.SchemaServiceType == enSchemaMethod.ByLinkServer || ConnectionSetting.SchemaServiceType == enSchemaMethod.ByMatrixDynamic)
                                {
                                    // The code joins the child's owner, table and column, e.g.
                                    // "A.B.C" for owner A, table B, column C, and is also used as
                                    // the physical code.
                                    field.Code = string.Format("{0}.{1}.{2}", node.getString("OWNER"), node.getString("TABLE_NAME"), node.getString("COLUMN_NAME"));
                                    field.PhysicalCode = field.Code;
                                    field.DataTypeDesc = node.getString("DATA_TYPE_DESC");
                                    field.Type = enMetaType.Field;
                                }
                                else if (ConnectionSetting.SchemaServiceType == enSchemaMethod.ByMatrixService)
                                {
                                    // With ByMatrixService, the field code is the attribute's
                                    // ATTR_CODE (the repository's attribute list); fields are
                                    // keyed by Code.
                                    field.Code = node.getString("ATTR_CODE");
                                    field.PhysicalCode = node.getString("ATTR_SOURCE");
                                    field.DataTypeDesc = node.getString("DATA_TYPE_DESC");
                                    // Here the field's meta type comes from the child's numeric
                                    // TYPE_NO instead of being fixed as Field.
                                    field.Type = (enMetaType)node.getInt("TYPE_NO");
                                }

                                field.Name = node.getString("COLUMN_NAME");
                                field.Description = node.getString("COLUMN_DESC");
                                // Missing or null numeric columns become 0 through getInt.
                                field.Position = node.getInt("POSITION");
                                field.Length = node.getInt("DATA_LENGTH");
                                field.Scale = node.getInt("DATA_SCALE");
                                field.Precision = node.getInt("DATA_PRECISION");
                                field.DataType = TableFieldInfo.getDataType(node.getString("DATA_TYPE"));
                                // KeyPosition is the child's PrimaryKeySeq, which is 0 unless the
                                // pkSeq constructor or the setter set it.
                                field.KeyPosition = node.PrimaryKeySeq;

                                fields.Add(field.Code, field);
                            }

                            // The table's field list is replaced only after every child has been
                            // processed, so a failure in the loop leaves the earlier Fields in
                            // place.
                            this.mTableInfo.Fields = fields;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Any exception ends the update with no error raised. Properties assigned
                    // before the failure keep their new values.
                    break;
            }
        }

        /// <summary>
        /// True only for the dimension, measure, period, attribute and calculated categories
        /// listed. UpdateTableInfo turns only these children into fields.
        /// </summary>
        public bool IsTableFileld
        {
            get
            {
                switch (this.Category)
                {
                    case enNodeType.Dimension:
                    case enNodeType.Measure:
                    case enNodeType.Period:
                    case enNodeType.Attribute:
                    case enNodeType.MeasureCalc:
                    case enNodeType.AttributeCalc:
                    case enNodeType.PeriodCalc:
                        return true;
                }

                return false;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// 由Data中取出String
        /// </summary>
        /// <param name="name">欄位名稱</param>
        /// <returns>欄位值</returns>
        public string getString(string name)
        {
            try
            {
                if (this.Data == null)
                {
                    return "";
                }

                // The DataRow indexer throws for an unknown column name, and the catch below turns
                // that into "", as it does a null or DBNull value.
                return (this.Data[name] != null && DBNull.Value != this.Data[name]) ? this.Data[name].ToString() : "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 由Data中取出整數值
        /// </summary>
        /// <param name="name">欄位名稱</param>
        /// <returns>欄位值</returns>
        public int getInt(string name)
        {
            try
            {
                if (this.Data == null)
                {
                    return 0;
                }

                // Convert.ToInt32 rounds fractional numbers to the nearest even integer, e.g. 2.5
                // gives 2. A non-numeric or out-of-range value throws and is returned as 0 by the
                // catch.
                return (this.Data[name] != null && DBNull.Value != this.Data[name]) ? Convert.ToInt32(this.Data[name]) : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #endregion
    }
}
