/*
 * Holds one dataset definition for the designer: connection and source texts, output settings, and
 * the loaded DataTable with the Field list built from its columns. Assigning SourceData is the
 * central step. It disposes the previous table, renames iMETA columns to their captions, rebuilds
 * Fields and drops any cached ADO recordset, so Recordset, RecordArray, GetDataArray and
 * FilteredData all read the new table. The definition round-trips through XML with Serialize and
 * the XmlReader Deserialize, which encrypt the source texts whenever UseiBIG reads true. Static
 * helpers hash cache SQL, build row, column and page name arrays, and parse SQL parameters.
 */
using ADOR;
using IXRIRIA.MATRIX.MultiLanguagePack;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Data.SimpleDatasetModel;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Common;
using IXRIRIA.MATRIX6.DesignerModule.Model.iMETA;
using IXRIRIA.MATRIX6.DesignerModule.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace IXRIRIA.MATRIX6.DesignerModule.Model
{
    /// <summary>
    /// A data-contract, binary-serializable and COM-visible model. Change notifications go through
    /// RaisePropertyChanged, and only the OutputAddress, OutputType, Name and SourceData setters
    /// raise them.
    /// </summary>
    [DataContract]
    [Serializable]
    [ComVisible(true)]
    public class DatasetModel : IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing list for Fields. The list instance is never replaced. It is cleared and refilled
        /// by the SourceData setter and by SyncMetaColumnADORecordset, and emptied by Dispose.
        /// </summary>
        private List<Field> _fields = new List<Field>();

        #region Field Bindings.

        /// <summary>
        /// Column mappings for Query sources. Index is 1-based, since the Recordset getter moves a
        /// column to Index - 1, and IsEnabled false marks a column to drop. The collection is
        /// persisted as JSON under the MappingFields element.
        /// </summary>
        private ObservableCollection<SimpleFieldModel> _mappingFields = new ObservableCollection<SimpleFieldModel>();

        public ObservableCollection<SimpleFieldModel> MappingFields
        {
            get
            {
                return _mappingFields;
            }
            set
            {
                // Replaced as a whole by Deserialize when the stored JSON parses to a non-null
                // collection; no change notification is raised.
                _mappingFields = value;
            }
        }

        #endregion Field Bindings.

        #region Operations

        public enRunningStatus RunningStatus { get; set; }

        /// <summary>
        /// Exposes the live list, so callers can add or remove items directly; it is rebuilt from
        /// scratch whenever SourceData is assigned.
        /// </summary>
        public List<Field> Fields
        {
            get
            {
                return this._fields;
            }
        }

        /// <summary>
        /// Fills OutputTypes with three localized labels. A failure reading a label is logged and
        /// leaves the list with whatever was added before it.
        /// </summary>
        public DatasetModel()
        {
            try
            {
                OutputTypes = new List<string>();
                OutputTypes.Add(LanguageManager.lblDatasetOnly);
                OutputTypes.Add(LanguageManager.lblList);
                OutputTypes.Add(LanguageManager.lblPivot);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public System.Collections.Generic.List<string> OutputTypes { get; set; }

        private string _outputAddress;

        [DataMember]
        public string OutputAddress
        {
            get { return _outputAddress; }
            set
            {
                _outputAddress = value;
                RaisePropertyChanged("OutputAddress");
            }
        }

        /// <summary>
        /// Derived from OutputType by its setter: false only for outNone.
        /// </summary>
        public bool IsEnableRefCell { get; set; }

        private enOutputType _outputType;

        public enOutputType OutputType
        {
            get
            {
                return this._outputType;
            }
            set
            {
                // r records whether the value actually changes. IsEnableRefCell is recomputed
                // every time, but the two notifications fire only on a change. Example: setting
                // outNone while already outNone raises nothing; switching from outNone to outList
                // raises OutputType and IsEnableRefCell, and IsEnableRefCell is now true.
                bool r = true;
                if (_outputType == value) r = false;
                _outputType = value;
                if (_outputType == enOutputType.outNone) IsEnableRefCell = false;
                else IsEnableRefCell = true;

                if (r)
                {
                    RaisePropertyChanged("OutputType");
                    RaisePropertyChanged("IsEnableRefCell");
                }
            }
        }

        public DatasetRef DSRef { get; set; }

        #endregion Operations

        #region Reference Data

        [DataMember]
        public string Code { get; set; }
        private string _name;
        [DataMember]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                RaisePropertyChanged("Name");
            }
        }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ConnectionCode { get; set; }

        [DataMember]
        public string ConnectionName { get; set; }

        [DataMember]
        public enDBType DBType { get; set; }

        /// <summary>
        /// True only for enDBType.Oralce; every other database type gives false.
        /// </summary>
        public bool IsNVarchar
        {
            get
            {
                return (DBType == enDBType.Oralce);
            }
        }

        [DataMember]
        public string OwnerCode { get; set; }

        [DataMember]
        public string SelectedSchemaName { get; set; }

        [DataMember]
        public enDataSourceType SourceType { get; set; }

        [DataMember]
        public string SourceSQL { get; set; }

        [DataMember]
        public string SourceXML { get; set; }

        [DataMember]
        public string BindSQL { get; set; }

        /// <summary>
        /// Stamped with DateTime.Now on each SourceData assignment; Deserialize restores it from
        /// the LastModifyDate attribute.
        /// </summary>
        [DataMember]
        public DateTime LastModifyDate { get; set; }

        #endregion Reference Data

        #region Variables

        /// <summary>
        /// DataSet 서비스별 ServiceID
        /// </summary>
        [DataMember]
        public string ServiceID { get; set; }

        #endregion Variables

        #region Addition Properties

        /// <summary>
        /// 원본 데이타 적재 여부
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                // True exactly when SourceData holds a table; RecordCount and ColumnCount switch
                // their source on this.
                bool r = false;
                if (this.SourceData != null) r = true;
                return r;
            }
        }

        /// <summary>
        /// 전체 건수
        /// </summary>
        private long _recordCount;
        [DataMember]
        public long RecordCount
        {
            get
            {
                // A loaded table's row count wins. The stored value, set by Deserialize from the
                // RecordCount attribute, is used only while no table is loaded. Example: a stored
                // 500 with a loaded 120-row table gives 120; after SourceData is set to null it
                // gives 500 again.
                long r = 0L;
                if (this.IsLoaded) r = SourceData.Rows.Count;
                else r = _recordCount;
                return r;
            }
            set
            {
                _recordCount = value;
            }
        }

        /// <summary>
        /// Stored column count, reported only while no table is loaded, like the RecordCount
        /// backing value.
        /// </summary>
        private long _columnCount;

        public long ColumnCount
        {
            get
            {
                long r = 0L;
                if (this.IsLoaded) r = SourceData.Columns.Count;
                else r = _columnCount;
                return r;
            }
            set
            {
                _columnCount = value;
            }
        }

        /// <summary>
        /// OutPut Range에 마지막으로 Bind를 했을 경우 True
        /// </summary>
        public bool OutPutRangeClicked { get; set; }

        /// <summary>
        /// 적재 데이타
        /// </summary>
        private DataTable _datatable;

        public DataTable SourceData
        {
            get
            {
                return this._datatable;
            }
            set
            {
                // The timestamp changes even when the new value is null.
                LastModifyDate = DateTime.Now;

                // The previous table is disposed before the new one is taken, so any code still
                // holding the old reference holds a disposed table.
                if (_datatable != null)
                {
                    _datatable.Dispose();
                    _datatable = null;
                }
                _datatable = value;
                // Fields are rebuilt below from the new table's columns; with a null value they
                // stay empty.
                Fields.Clear();

                // For iMETA sources, columns are renamed to the layout items' captions before
                // Fields are built, so each Field takes the renamed caption as both Code and Name.
                if (SourceType == enDataSourceType.iMETA && MetaLayout != null && _datatable != null)
                {
                    // Merges SelectedItemsAll and SelectedItems without duplicates, with
                    // SelectedItemsAll items first, so each item's column is renamed only once.
                    List<MetaItemBase> items = new List<MetaItemBase>();
                    foreach (MetaItemBase item in MetaLayout.SelectedItemsAll)
                    {
                        if (!items.Contains(item)) items.Add(item);
                    }
                    foreach (MetaItemBase item in MetaLayout.SelectedItems)
                    {
                        if (!items.Contains(item)) items.Add(item);
                    }
                    foreach (MetaItemBase item in items)
                    {
                        SyncMetaColumnName(item, _datatable, OutputType);
                    }
                }

                if (_datatable != null)
                foreach (DataColumn column in _datatable.Columns)
                {
                    // Each Field takes the column's CLR type. GetItemArray uses that type to pick
                    // numeric data items and string or DateTime row and page items.
                    Field f = new Field();
                    f.DataType = column.DataType;
                    f.Code = column.ColumnName;
                    f.Name = column.ColumnName;
                    f.Parent = this;
                    Fields.Add(f);
                    column.ColumnName = f.Name;
                }

                // 기존 레코드셋이 있을 경우 종료 시킴
                // 데이타 소스 재실행시에만 사용 해당 DataSet과 Root에 걸려있는 레코드셋을 종료 후 재실행 시켜
                // 기존에 사용중이던 Recordset을 만나면 Open이 되지 않음

                try
                {
                    // Dropping the cached recordset makes the next Recordset read build a new one
                    // from this table. Close and release errors are ignored so the assignment
                    // still completes.
                    if (_rs != null)
                    {
                        _rs.Close();
                        Marshal.ReleaseComObject(_rs);
                        _rs = null;
                    }
                }
                catch { }


                // RecordCount and ColumnCount are notified because they now follow the new table.
                RaisePropertyChanged("LastModifyDate");
                RaisePropertyChanged("RecordCount");
                RaisePropertyChanged("ColumnCount");
            }
        }

        public string ExecuteXML { get; set; }

        /// <summary>
        /// Rebuilds Fields from the names of an ADO recordset's fields instead of from the
        /// DataTable, and does not assign DataType. The iMETA renaming step still runs against the
        /// loaded DataTable, not the recordset, and only when a table is loaded. Any error is
        /// logged and leaves Fields partly filled.
        /// </summary>
        public void SyncMetaColumnADORecordset(ADOR.Recordset rs)
        {
            try
            {
                this.Fields.Clear();

                if (SourceType == enDataSourceType.iMETA && MetaLayout != null && _datatable != null)
                {
                    List<MetaItemBase> items = new List<MetaItemBase>();
                    foreach (MetaItemBase item in MetaLayout.SelectedItemsAll)
                    {
                        if (!items.Contains(item)) items.Add(item);
                    }
                    foreach (MetaItemBase item in MetaLayout.SelectedItems)
                    {
                        if (!items.Contains(item)) items.Add(item);
                    }
                    foreach (MetaItemBase item in items)
                    {
                        SyncMetaColumnName(item, _datatable, OutputType);
                    }
                }

                foreach (ADOR.Field column in rs.Fields)
                {
                    Field f = new Field();
                    f.Code = column.Name;
                    f.Name = column.Name;
                    f.Parent = this;
                    Fields.Add(f);
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Finds the item's column first by ColumnName, then by Code, and returns silently if
        /// neither exists. The column gets Description when the item has no group function or the
        /// output is a list, and FormatDescription otherwise. Calculated fields then override that
        /// with Code: always for rollupAfter, and for rollupBoth only when "&lt;@!@&gt;" appears in
        /// FormulaEx past position 0. Example: "A+B&lt;@!@&gt;C" gives IndexOf 3, so the column is
        /// named Code; a formula that starts with the marker gives 0 and keeps the caption.
        /// </summary>
        private static void SyncMetaColumnName(MetaItemBase item, DataTable dt, enOutputType outputType)
        {
            DataColumn cell = dt.Columns[item.ColumnName];
            if (cell == null)
            {
                cell = dt.Columns[item.Code];
                if (cell == null) return;
            }

            if (item.GroupFunction == enGroupFunc.None || outputType == enOutputType.outList) cell.ColumnName = item.Description;
            else cell.ColumnName = item.FormatDescription;
            if (item.Type == enMetaItemType.CalcField)
            {
                if (item.RollupType == enRollupType.rollupBoth)
                {
                    if (0 < item.FormulaEx.IndexOf("<@!@>"))
                        cell.ColumnName = item.Code;
                }
                if (item.RollupType == enRollupType.rollupAfter)
                {
                    cell.ColumnName = item.Code;
                }
            }
        }

        private static void SyncMetaColumnName(MetaItemBase item, ADOR.Recordset rs, enOutputType outputType)
        {
            ADOR.Field cell = rs.Fields[item.ColumnName];
        }

        /// <summary>
        /// Recordset cached through the Recordset setter. It is closed and released when SourceData
        /// is assigned, and closed in Dispose if it is open.
        /// </summary>
        private ADOR.Recordset _rs;

        public ADOR.Recordset Recordset
        {
            get
            {
                // A recordset set from outside is returned as is. Otherwise one is built from the
                // current table on each read and is not stored in _rs.
                if (this._rs != null)
                {
                    return this._rs;
                }
                else
                {
                    ADOR.Recordset r = null;
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("#RECORDSET_CREATE_START#DatasetName:{0}", Name));
                    try
                    {
                        // check and remove column
                        // datatable에서 MappingFields 목록에 존재하는 컬럼의 순서를 바꾸고 IsEnabled가 아닌 컬럼은 제거합니다.
                        if (MappingFields != null && SourceType == enDataSourceType.Query)
                        {
                            // The first pass moves each mapped column to its 1-based Index. A
                            // second pass then removes disabled columns, so positions are set
                            // before removals shift them. Example: Amount at Index 1 and a
                            // disabled Region at Index 2 put Amount at ordinal 0 and Region at 1,
                            // then Region is dropped. The changes are made on the loaded table
                            // itself, so SourceData and every later read see the new order and the
                            // dropped columns.
                            foreach (var item in MappingFields)
                            {
                                // Mapped names missing from the table are skipped here. In the
                                // removal pass, a disabled name missing from the table makes
                                // Remove throw; the catch logs it and conversion continues with
                                // the table as changed so far.
                                DataColumn find = _datatable.Columns[item.Name];
                                if (find != null) find.SetOrdinal(item.Index - 1);
                            }

                            foreach (var item in MappingFields)
                            {
                                if (!item.IsEnabled) _datatable.Columns.Remove(item.Name);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
                    }

                    int row = 0, column = 0;
                    // row and column stay 0 when no table is loaded, and null is returned.
                    // ConvertToRecordset gets false as its second argument here, unlike
                    // GetADORecordset, where the caller chooses it.
                    if (this._datatable != null)
                    {
                        r = DataConverter.ConvertToRecordset(this._datatable, false);
                        row = this._datatable.Rows.Count;
                        column = this._datatable.Columns.Count;
                    }
                    MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("#RECORDSET_CREATE_END#DatasetName:{0},RecordCount:{1},FieldCount:{2}", Name, row, column));
                    return r;
                }
            }
            set
            {
                this._rs = value;
            }
        }

        /// <summary>
        /// Converts the current table without consulting the cached _rs and without applying
        /// MappingFields, passing removeSourceRow through to ConvertToRecordset. Returns null when
        /// no table is loaded or the conversion throws; the error is logged.
        /// </summary>
        public ADOR.Recordset GetADORecordset(bool removeSourceRow = false)
        {
            ADOR.Recordset r = null;
            try
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("#RECORDSET_CREATE_START#DatasetName:{0}", Name));
                int row = 0, column = 0;
                if (this._datatable != null)
                {
                    r = DataConverter.ConvertToRecordset(this._datatable, removeSourceRow);
                    row = this._datatable.Rows.Count;
                    column = this._datatable.Columns.Count;
                }
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("#RECORDSET_CREATE_END#DatasetName:{0},RecordCount:{1},FieldCount:{2}", Name, row, column));
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }

            return r;
        }

        public object[,] RecordArray
        {
            get
            {
                // Copies every cell of the loaded table into a [row, column] array, column by
                // column, with no header row. Returns null when no table is loaded; an empty table
                // gives a 0 by n array. Example: 2 rows and 3 columns give object[2,3], with
                // result[1,2] equal to Rows[1][2].
                object[,] result = null;

                CommonAction.PerformanceLogAction(delegate ()
                {
                    if (this._datatable != null)
                    {
                        int row = 0, column = 0;
                        long rc = this._datatable.Rows.Count;
                        long cc = this._datatable.Columns.Count;
                        result = new object[rc, cc];

                        for (column = 0; column <= cc - 1; column = column + 1)
                        {
                            for (row = 0; row <= rc - 1; row++)
                            {
                                result[row, column] = this._datatable.Rows[row][column];
                            }
                        }
                    }
                }, "ConvertADO Recordset", "i-MATRIX.DesignerModule");

                return result;
            }
        }

        #endregion Variables

        #region Dataset Operations
        public MetaLayoutArgs MetaLayout { get; set; }

        /// <summary>
        /// Run/Open 전에 DataSource reload 할 것인지, Report 실행할 때 reload 할 것인지에 관한 옵션
        /// </summary>
        public bool LoadRefresh { get; set; }

        /// <summary>
        /// 데이터만 가져오기
        /// </summary>
        public bool DataOnly { get; set; }

        /// <summary>
        /// 캐쉬 SQL 사용
        /// </summary>
        private bool _useiBIG;

        public bool UseiBIG
        {
            get
            {
                // Reads as true when the flag is set or when SourceSQL contains "<BaseSQL>", so
                // setting it to false does not turn it off for such SQL. Serialize checks this
                // getter to decide whether to encrypt SourceSQL, SourceXML, BindSQL and
                // MappingFields. It also writes the same value to the UseiBIG attribute that
                // Deserialize reads back.
                bool r = _useiBIG;
                if (_useiBIG == false)
                {
                    if (!string.IsNullOrEmpty(SourceSQL) && SourceSQL.Contains("<BaseSQL>")) r = true;
                }
                return r;
            }
            set
            {
                _useiBIG = value;
            }
        }

        /// <summary>
        /// Returns sourceSQL unchanged unless useHashing is set. With hashing, sourceSQL must be
        /// XML holding a CacheSQL/BaseSQL element whose first child carries text. Otherwise the
        /// parse or the lookup throws to the caller, since nothing here catches.
        /// </summary>
        public static string GetiBIGSQL(string connectionCode, string sourceSQL, bool useHashing)
        {
            string cacheSql = sourceSQL;

            // iBig에서 호출
            // 해쉬라면 변환하여 반환하여 줍니다.
            // Hash값은 CacheSQL.BaseSQL 컬럼과 Connection Hash를 대문자로 변환하여 연산합니다.
            if (useHashing)
            {
                var cacheSqlXmlDoc = new XmlDocument();
                // A null resolver keeps LoadXml from fetching external DTDs or entities that the
                // text refers to.
                cacheSqlXmlDoc.XmlResolver = null;
                cacheSqlXmlDoc.LoadXml(cacheSql);
                var xNodeBaseSQL = cacheSqlXmlDoc.SelectSingleNode("//CacheSQL/BaseSQL");

                // Only the first child node's text is hashed and replaced; any later child nodes
                // under BaseSQL stay as they were.
                var plainSql = xNodeBaseSQL.FirstChild.Value;

                // DataSetHash값을 결정하기 위해 공백 제거
                string encryptedSql = MTXEncoder.Encrypt(enEncodeType.AES128, MTXEncoder.TrimAllOfSpace(plainSql));

                // Hash 계산 전 Connection Hash와 DataSet의 각 암호값을 결합한다.
                string hashSource = string.Format("{0}{1}", connectionCode.ToUpper(), encryptedSql);

                // The connection code is upper-cased before being joined, so codes that differ
                // only in case produce the same hash source.
                string hashedSql = MTXEncoder.DoHashEx(enEncodeType.HMAC_SHA512, hashSource, "T");

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Verbose, string.Format("GetiBIGSQL HashValue:[{0}],HashSource:[{1}]", hashedSql, hashSource));

                // The hash replaces the SQL text in place, and EncodingType records the numeric
                // value of enEncodeType.HMAC_SHA512.
                xNodeBaseSQL.FirstChild.Value = hashedSql;

                ((XmlElement)xNodeBaseSQL).SetAttribute("EncodingType", ((int)enEncodeType.HMAC_SHA512).ToString());
                // An empty Attribute1 is added only when it is missing; an existing value is kept.
                if (xNodeBaseSQL.Attributes["Attribute1"] == null) ((XmlElement)xNodeBaseSQL).SetAttribute("Attribute1", "");

                cacheSql = cacheSqlXmlDoc.OuterXml;
            }
            return cacheSql;
        }

        /// <summary>
        /// Fills rows, cols and pages with string arrays of item names and replaces datas with a
        /// new list of value items. Each ref argument is assigned only when its list is non-empty;
        /// otherwise the caller's value is left as passed. For an iMETA OLAP layout the names come
        /// from the layout's row, column and page items. For any other source they are picked from
        /// Fields by type.
        /// </summary>
        public static void GetItemArray(DatasetModel ds, ref object rows, ref object cols, ref object pages, ref List<MetaItemBase> datas)
        {
            List<string> ro = new List<string>();
            List<string> co = new List<string>();
            List<string> pa = new List<string>();
            datas = new List<MetaItemBase>();

            if (ds.SourceType == enDataSourceType.iMETA && ds.MetaLayout != null && ds.MetaLayout.SelectType == enSelectType.typeOlap)
            {
                ro = GetItemArrayString(ds.MetaLayout.RowItems, ds.MetaLayout.IncludeAttribute);
                co = GetItemArrayString(ds.MetaLayout.ColumnItems, ds.MetaLayout.IncludeAttribute);
                pa = GetItemArrayString(ds.MetaLayout.PageItems, ds.MetaLayout.IncludeAttribute);
                foreach (MetaItemBase item in ds.MetaLayout.DataItems)
                {
                    // Value items skip attributes unless the layout includes them, and always skip
                    // hierarchy groups and calculated fields rolled up after or both ways.
                    if (!ds.MetaLayout.IncludeAttribute) if (item.Category == enMetaItemCategory.Attribute) continue;
                    if (item.Category == enMetaItemCategory.HierarchyGroup) continue;
                    if (item.Type == enMetaItemType.CalcField)
                    {
                        if (item.RollupType == enRollupType.rollupAfter || item.RollupType == enRollupType.rollupBoth)
                            continue;
                    }
                    datas.Add(item);
                }
            }
            else
            {
                // Without an OLAP layout, the first numeric field (int, short, long or double)
                // becomes the only data item, summed. The first string or DateTime field becomes
                // the row and the second becomes the page. cols stays unassigned, and later fields
                // and other types are ignored. Example: Region (string), Month (DateTime), Amount
                // (double) and Qty (int) give rows [Region], pages [Month] and one Sum item for
                // Amount.
                foreach (Field item in ds.Fields)
                {
                    if (item.DataType == typeof(int) || item.DataType == typeof(short) || item.DataType == typeof(Int16) || item.DataType == typeof(Int32) || item.DataType == typeof(Int64) || item.DataType == typeof(double))
                    {
                        MetaItemBase metaItem = new MetaItemBase();
                        metaItem.Name = item.Name;
                        metaItem.Code = item.Code;
                        metaItem.Description = item.Name;
                        metaItem.GroupFunction = enGroupFunc.Sum;
                        if (datas.Count < 1) datas.Add(metaItem);
                    }
                    else if (item.DataType == typeof(string) || item.DataType == typeof(DateTime))
                    {
                        if (ro.Count < 1) ro.Add(item.Name);
                        else
                        {
                            if (pa.Count < 1) pa.Add(item.Name);
                        }
                    }
                }
            }
            if (0 < ro.Count) rows = CreateArray(ro);
            if (0 < co.Count) cols = CreateArray(co);
            if (0 < pa.Count) pages = CreateArray(pa);
        }

        /// <summary>
        /// Collects the descriptions of selected items in order, skipping SQL-hint fields and,
        /// unless includeAttribute is set, attributes. A hierarchy group adds all its children
        /// through MetaLayoutArgs.GetAllChilds instead of itself. Duplicate descriptions are kept
        /// once. On an exception the error is logged and the names gathered so far are returned.
        /// </summary>
        private static List<string> GetItemArrayString(MetaItemCollection items, bool includeAttribute)
        {
            List<string> r = new List<string>();
            try
            {
                foreach (MetaItemBase item in items)
                {
                    if (item.Type == enMetaItemType.sqlHintField) continue;
                    if (!includeAttribute) if (item.Category == enMetaItemCategory.Attribute) continue;
                    if (!item.Selected) continue;

                    if (item.Category == enMetaItemCategory.HierarchyGroup)
                    {
                        MetaItemCollection col = new MetaItemCollection();
                        MetaLayoutArgs.GetAllChilds(item, col);
                        foreach (MetaItemBase i in col)
                        {
                            if (!r.Contains(i.Description)) r.Add(i.Description);
                        }
                    }
                    else
                    {
                        if (!r.Contains(item.Description)) r.Add(item.Description);
                    }
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return r;
        }

        /// <summary>
        /// Copies the names into a one-dimensional string array typed as System.Array. An empty
        /// list returns null, and GetItemArray never passes one.
        /// </summary>
        private static Array CreateArray(List<string> items)
        {
            Array r = null;
            if (0 < items.Count)
            {
                r = Array.CreateInstance(typeof(string), items.Count);
            }
            for (int i = 0; i < items.Count; i++)
                r.SetValue(items[i], i);
            return r;
        }

        #endregion Dataset Operations

        #region Filter for Query ( SP Request )

        public string FilterString { get; set; }

        public DataRow[] FilteredData
        {
            get
            {
                // Returns the rows matching FilterString through DataTable.Select, or all rows
                // when the filter is null or empty, and null when no table is loaded. The filter
                // uses DataTable expression syntax, for example "Amount > 100".
                DataRow[] r = null;

                CommonAction.TryCachAction(delegate ()
                {
                    if (this.SourceData != null)
                    {
                        if (!string.IsNullOrEmpty(this.FilterString))
                            r = this.SourceData.Select(this.FilterString);
                        else r = this.SourceData.Select();
                    }
                }, "i-MATRIX.DesignerModule");

                return r;
            }
        }

        public string RequestData { get; set; }

        #endregion Filter for Query ( SP Request )

        #region Clone/Dispose/serialize

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Exceptions thrown by handlers are swallowed, so a failing listener never breaks
                // the setter that raised the event.
                if (PropertyChanged != null) PropertyChanged(this, e);
            }
            catch { }
        }

        /// <summary>
        /// Clears each Field's Parent and removes it from the end, so indexes do not shift. It then
        /// closes the cached recordset if it is open and drops it. The loaded DataTable is left as
        /// it is. Errors are logged.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (0 < Fields.Count)
                {
                    for (int i = Fields.Count - 1; 0 <= i; i--)
                    {
                        Field item = Fields[i];
                        item.Parent = null;
                        Fields.Remove(item);
                    }
                }

                if (this._rs != null)
                {
                    if (this._rs.State == (int)ADOR.ObjectStateEnum.adStateOpen) this._rs.Close();
                    this._rs = null;
                }
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        public DatasetModel Clone()
        {
            // MemberwiseClone makes a shallow copy. The clone shares the Fields list, loaded
            // DataTable, cached recordset, MappingFields, MetaLayout and OutputTypes with the
            // original, so clearing or disposing through one affects the other. CopyDatasetValue
            // gives a copy with its own layout and its own OutputTypes list.
            return this.MemberwiseClone() as DatasetModel;
        }

        public bool IsDataSourceFormula(string formula)
        {
            return false;
        }

        public object[,] GetDataArray(bool includeHeader = false)
        {
            // Builds a [row, column] array from FilteredData, so FilterString limits the rows.
            // With includeHeader, row 0 holds Field names and data starts at row 1. The column
            // count comes from the first row's table. Example: 3 matching rows of 4 columns with
            // includeHeader give a 4 by 4 array, with rows 1 to 3 holding data.
            object[,] result = null;

            CommonAction.TryCachAction(delegate ()
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("#RECORDARRAY_CREATE_START#DatasetName:{0}", Name));

                DataRow[] rows = FilteredData;
                long row, column, rcount, ccount;
                rcount = rows.GetLength(0);
                ccount = 0;
                row = 0;
                column = 0;
                long rheader = 0;

                if (includeHeader) rheader = 1;
                if (0 < rcount) ccount = rows[0].Table.Columns.Count;
                result = new object[rcount + rheader, ccount];

                if (includeHeader)
                {
                    for (int i = 0; i < Fields.Count; i++)
                    {
                        result[0, i] = Fields[i].Name;
                    }
                }
                for (column = 0; column < ccount; column = column + 1)
                {
                    for (row = 0; row < rcount; row = row + 1)
                    {
                        result[row + rheader, column] = rows[row].ItemArray[column];
                    }
                }

                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Debug, string.Format("#RECORDARRAY_CREATE_END#DatasetName:{0},RecordCount:{1},FieldCount:{2}", Name, rcount, ccount));
            }, "i-MATRIX.DesignerModule");

            return result;
        }

        #endregion Clone/Dispose/serialize
        #region Etc

        /// <summary>
        /// Returns null for null or empty text, or when either SQLParsor call throws, in which case
        /// the error is logged. Otherwise the text goes through removeQueryComment before
        /// parseParameters.
        /// </summary>
        public static KeyValueCollection GetVariables(string sqlText)
        {
            KeyValueCollection paramCol = null;
            try
            {
                if (string.IsNullOrEmpty(sqlText)) return paramCol;

                string parseSqlText = SQLParsor.removeQueryComment(sqlText);
                paramCol = SQLParsor.parseParameters(parseSqlText, false);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
            return paramCol;
        }

        #endregion Etc

        #region Working with XML

        /// <summary>
        /// Expects the reader on a DataSet start element as written by Serialize(writer, false).
        /// Attributes are read first, then child elements up to the matching DataSet end element.
        /// Missing numeric or boolean attributes become 0 or false, because Convert treats a null
        /// string that way.
        /// </summary>
        public static DatasetModel Deserialize(XmlReader reader)
        {
            var r = new DatasetModel();
            r.Code = reader.GetAttribute("Code");
            r.Name = reader.GetAttribute("Name");
            r.Description = reader.GetAttribute("Description");
            r.ConnectionCode = reader.GetAttribute("ConnectionCode");
            r.ConnectionName = reader.GetAttribute("ConnectionName");
            r.SelectedSchemaName = reader.GetAttribute("SelectedSchemaName");
            try
            {
                r.ServiceID = reader.GetAttribute("ServiceID");
            }
            catch { }
            // SourceType and DBType are stored as enum numbers, matching the int casts in
            // Serialize.
            r.SourceType = (enDataSourceType)Convert.ToInt16(reader.GetAttribute("SourceType"));

            try
            {
                // A malformed date falls back to the current time; a missing attribute converts to
                // DateTime.MinValue without throwing.
                r.LastModifyDate = Convert.ToDateTime(reader.GetAttribute("LastModifyDate"));
            }
            catch
            {
                r.LastModifyDate = DateTime.Now;
            }
            // No table is loaded yet, so this stores the value that RecordCount reports until
            // SourceData is assigned.
            r.RecordCount = Convert.ToInt64(reader.GetAttribute("RecordCount"));

            r.LoadRefresh = Convert.ToBoolean(reader.GetAttribute("LoadRefresh"));
            r.UseiBIG = Convert.ToBoolean(reader.GetAttribute("UseiBIG"));
            r.DBType = (enDBType)Convert.ToInt16(reader.GetAttribute("DBType"));
            r.OwnerCode = reader.GetAttribute("OwnerCode");
            try
            {
                r.ColumnCount = Convert.ToInt64(reader.GetAttribute("ColumnCount"));
            }
            catch { }
            r.OutPutRangeClicked = Convert.ToBoolean(reader.GetAttribute("OutPutRangeClicked"));

            // Decryption follows the UseiBIG attribute read above. SourceSQL has not been read
            // yet, so its "<BaseSQL>" marker cannot switch decryption on here. Serialize writes
            // the getter's value, so the attribute is true whenever the texts were encrypted.
            bool isDecrypt = r.UseiBIG;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "SourceSQL")
                    {
                        // ReadInnerXml returns the CDATA wrapper too, so 9 leading and 3 trailing
                        // characters are cut. Example: "<![CDATA[SELECT 1]]>" yields "SELECT 1".
                        string temp = reader.ReadInnerXml();
                        int startLength = ("<![CDATA[").Length;
                        int endLength = ("]]>").Length;
                        string txt = temp.Substring(startLength, temp.Length - (startLength + endLength));
                        // XmlWriter.WriteCData splits text containing "]]>" into two CDATA
                        // sections; this joins them back.
                        txt = txt.Replace("]]]]><![CDATA[>", "]]>");
                        if (isDecrypt) r.SourceSQL = MTXEncoder.Decrypt(enEncodeType.AES128, txt);
                        else r.SourceSQL = txt;
                    }
                    if (reader.Name == "SourceXML")
                    {
                        // Takes the value of the single node after the start tag, which is the
                        // CDATA section that Serialize writes.
                        reader.Read();
                        if (isDecrypt) r.SourceXML = MTXEncoder.Decrypt(enEncodeType.AES128, reader.Value);
                        else r.SourceXML = reader.Value;
                    }
                    if (reader.Name == "BindSQL")
                    {
                        reader.Read();
                        if (isDecrypt) r.BindSQL = MTXEncoder.Decrypt(enEncodeType.AES128, reader.Value);
                        else r.BindSQL = reader.Value;
                    }
                    // RequestData is read as written and never decrypted, because Serialize never
                    // encrypts it.
                    if (reader.Name == "RequestData")
                    {
                        reader.Read();
                        r.RequestData = reader.Value;
                    }
                    #region SimpleDatasetModel FieldMapping
                    // A missing, undecryptable or malformed MappingFields value is ignored,
                    // leaving the empty collection from the field initializer.
                    try
                    {
                        if (reader.Name == "MappingFields")
                        {
                            reader.Read();
                            string txt = "";
                            if (isDecrypt)
                                txt = MTXEncoder.Decrypt(enEncodeType.AES128, reader.Value);
                            else txt = reader.Value;

                            var mappingFields = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableCollection<SimpleFieldModel>>(txt);
                            if (mappingFields != null)
                                r.MappingFields = mappingFields;
                        }
                    }
                    catch { }
                    #endregion
                }
                // Stops at the DataSet end tag, leaving the reader there for the caller's
                // enclosing document.
                if (reader.Name == "DataSet"
                   && reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
            }

            // For iMETA sources this removes only this exact declaration text from SourceXML; a
            // declaration with other quoting or spacing is kept.
            if (r.SourceType == enDataSourceType.iMETA)
            {
                // 옛날 버전의 Xml Header 제거
                if (!string.IsNullOrEmpty(r.SourceXML))
                    r.SourceXML = r.SourceXML.Replace("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>", "");
            }

            return r;
        }

        /// <summary>
        /// Advances to the next element of the given name and returns its text, decrypted when
        /// isDecrypt is set. Returns an empty string when no such element follows.
        /// </summary>
        private static string ReadElementContents(XmlReader reader, string elementName, bool isDecrypt)
        {
            string r = "";
            if (reader.ReadToFollowing(elementName))
            {
                if (reader.NodeType == XmlNodeType.CDATA)
                {
                    string temp = reader.ReadInnerXml();
                    if (temp.Contains("<BaseSQL>"))
                    {
                        int startLength = ("<![CDATA[").Length;
                        int endLength = ("]]>").Length;
                        r = temp.Substring(startLength, temp.Length - (startLength + endLength));
                    }
                }
                else
                {
                    reader.MoveToContent();
                    reader.Read();
                    if (isDecrypt) r = MTXEncoder.Decrypt(enEncodeType.AES128, reader.Value);
                    else r = reader.Value;
                }
            }
            return r;
        }

        /// <summary>
        /// Writes one of two layouts. With isConditionTab false it writes the DataSet element that
        /// Deserialize(XmlReader) reads: attributes plus SourceSQL, SourceXML, BindSQL, RequestData
        /// and JSON MappingFields elements, with the texts encrypted when UseiBIG reads true. With
        /// isConditionTab true it writes a DataSource element with the source type as its enum
        /// name, SourceXML under Body and SourceSQL under SQL.
        /// </summary>
        public void Serialize(XmlWriter writer, bool isConditionTab = false)
        {
            if (!isConditionTab)
            {
                writer.WriteStartElement("DataSet");

                writer.WriteAttributeString("Code", this.Code);
                writer.WriteAttributeString("Name", this.Name);
                writer.WriteAttributeString("Description", this.Description);
                writer.WriteAttributeString("ConnectionCode", this.ConnectionCode);
                writer.WriteAttributeString("ConnectionName", this.ConnectionName);
                writer.WriteAttributeString("SelectedSchemaName", this.SelectedSchemaName);
                writer.WriteAttributeString("SourceType", ((int)this.SourceType).ToString());
                // Written in the current culture's default format, which Deserialize parses with
                // Convert.ToDateTime under the current culture.
                writer.WriteAttributeString("LastModifyDate", this.LastModifyDate.ToString());
                // RecordCount and ColumnCount come from the loaded table when there is one, so the
                // saved counts reflect the last loaded data.
                writer.WriteAttributeString("RecordCount", this.RecordCount.ToString());
                writer.WriteAttributeString("ColumnCount", this.ColumnCount.ToString());
                writer.WriteAttributeString("OutPutRangeClicked", this.OutPutRangeClicked.ToString());

                writer.WriteAttributeString("LoadRefresh", this.LoadRefresh.ToString());
                writer.WriteAttributeString("UseiBIG", this.UseiBIG.ToString());

                writer.WriteAttributeString("DBType", ((int)this.DBType).ToString());
                writer.WriteAttributeString("OwnerCode", this.OwnerCode);
                writer.WriteAttributeString("ServiceID", ServiceID);

                writer.WriteStartElement("SourceSQL");
                if (this.UseiBIG)
                    writer.WriteCData(MTXEncoder.Encrypt(enEncodeType.AES128, SourceSQL));
                else
                    writer.WriteCData(SourceSQL);
                writer.WriteEndElement();

                writer.WriteStartElement("SourceXML");
                if (this.UseiBIG)
                    writer.WriteCData(MTXEncoder.Encrypt(enEncodeType.AES128, SourceXML));
                else
                    writer.WriteCData(SourceXML);

                writer.WriteEndElement();
                writer.WriteStartElement("BindSQL");
                if (this.UseiBIG)
                    writer.WriteCData(MTXEncoder.Encrypt(enEncodeType.AES128, BindSQL));
                else
                    writer.WriteCData(BindSQL);
                writer.WriteEndElement();

                writer.WriteStartElement("RequestData");
                // RequestData is always written as plain text.
                writer.WriteCData(RequestData);
                writer.WriteEndElement();

                #region tmpSimpleDatasetModel
                try
                {
                    // JSON serialization runs before the element is opened, so if it fails no
                    // MappingFields element is written and the DataSet element is still closed.
                    string txt = Newtonsoft.Json.JsonConvert.SerializeObject(this.MappingFields);

                    writer.WriteStartElement("MappingFields");
                    if (this.UseiBIG)
                        writer.WriteCData(MTXEncoder.Encrypt(enEncodeType.AES128, txt));
                    else
                        writer.WriteCData(txt);
                    writer.WriteEndElement();
                }
                catch { }
                #endregion

                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("DataSource");

                // Type is the enum name here, not the number used in the DataSet layout, and the
                // connection code goes under the attribute name Connection.
                writer.WriteAttributeString("Type", this.SourceType.ToString());
                writer.WriteAttributeString("Code", this.Code);
                writer.WriteAttributeString("Name", this.Name);
                writer.WriteAttributeString("Connection", this.ConnectionCode);
                writer.WriteAttributeString("ConnectionName", this.ConnectionName);
                writer.WriteAttributeString("SelectedSchemaName", this.SelectedSchemaName);

                writer.WriteAttributeString("LoadRefresh", this.LoadRefresh.ToString());
                writer.WriteAttributeString("UseiBIG", this.UseiBIG.ToString());
                writer.WriteAttributeString("DBType", ((int)this.DBType).ToString());
                writer.WriteAttributeString("OwnerCode", this.OwnerCode);
                writer.WriteAttributeString("OutPutRangeClicked", this.OutPutRangeClicked.ToString());
                writer.WriteAttributeString("ServiceID", ServiceID);

                writer.WriteStartElement("Body");
                if (this.UseiBIG)
                    writer.WriteCData(MTXEncoder.Encrypt(enEncodeType.AES128, this.SourceXML));
                else
                    writer.WriteCData(this.SourceXML);
                writer.WriteEndElement();

                writer.WriteStartElement("SQL");
                if (UseiBIG)
                    writer.WriteCData(MTXEncoder.Encrypt(enEncodeType.AES128, SourceSQL));
                else
                {
                    // Without UseiBIG, Query SQL is always written plain. Other source types are
                    // encrypted only when Global.Property.DisableMetaServer is set.
                    if (this.SourceType != enDataSourceType.Query)
                    {
                        if (!Global.Property.DisableMetaServer) writer.WriteCData(SourceSQL);
                        else writer.WriteCData(MTXEncoder.Encrypt(enEncodeType.AES128, SourceSQL));
                    }
                    else writer.WriteCData(SourceSQL);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();

            }
        }

        /// <summary>
        /// Wraps the condition-tab DataSource layout in a Document element with a Version attribute
        /// and returns it as indented text. Close must run before the builder is read, because it
        /// flushes buffered output.
        /// </summary>
        public string Serialize()
        {
            var sb = new System.Text.StringBuilder();
            var settings = new XmlWriterSettings();
            settings.Encoding = new System.Text.UTF8Encoding(false);
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.Indent = true;
            XmlWriter writer = XmlWriter.Create(sb, settings);
            writer.WriteStartElement("Document");
            writer.WriteAttributeString("Version", "1.0.0.1");

            Serialize(writer, true);

            writer.WriteEndElement();
            writer.Close();

            return sb.ToString();
        }

        public void Deserialize(string xmltext)
        {
        }

        /// <summary>
        /// Reads a connection-style element. Code, Name and Description inside Info set
        /// ConnectionCode (not Code), Name and Description, and a SourceSQL child sets SourceSQL.
        /// Every other listed child name is ignored.
        /// </summary>
        public void Deserialize(XElement element)
        {
            foreach (XElement item in element.Nodes())
            {
                switch (item.Name.LocalName)
                {
                    case "Info":
                        foreach (XElement subItem in item.Elements())
                        {
                            switch (subItem.Name.LocalName)
                            {
                                case "Code": ConnectionCode = subItem.Value; break;
                                case "Name": Name = subItem.Value; break;
                                case "Description": Description = subItem.Value; break;
                            }
                        }
                        break;
                    case "LoginType": break;
                    case "DBType": break;
                    case "Server": break;
                    case "Owner": break;
                    case "UserID": break;
                    case "Password": break;
                    case "EnableCredentials": break;
                    case "CharacterSet": break;
                    case "OLEProvider": break;
                    case "SourceSQL": SourceSQL = item.Value; break;
                    case "MetaSQL": break;
                    case "EnableMetaView": break;
                    case "MetaLayoutXML": break;
                    case "SourceType": break;
                }
            }
        }

        /// <summary>
        /// Copies source and connection settings from src onto target. Code, OwnerCode, DBType,
        /// ServiceID, the loaded table, Fields and MappingFields are not copied. MetaLayout is
        /// deep-cloned only when src has one; otherwise target keeps its own. UseiBIG copies the
        /// getter, so a value that is true only because of the "&lt;BaseSQL&gt;" marker becomes an
        /// explicit flag on target. A new OutputTypes list keeps the two models from sharing it.
        /// Any failure is logged and leaves target partly updated.
        /// </summary>
        public static void CopyDatasetValue(DatasetModel src, DatasetModel target)
        {
            try
            {
                target.BindSQL = src.BindSQL;
                target.ConnectionCode = src.ConnectionCode;
                target.ConnectionName = src.ConnectionName;
                target.Description = src.Description;
                if (src.MetaLayout != null) target.MetaLayout = src.MetaLayout.DeepClone();
                target.Name = src.Name;
                target.SelectedSchemaName = src.SelectedSchemaName;
                target.SourceSQL = src.SourceSQL;
                target.SourceType = src.SourceType;
                target.SourceXML = src.SourceXML;
                target.UseiBIG = src.UseiBIG;
                target.OutputTypes = new List<string>(src.OutputTypes);
            }
            catch (Exception ex)
            {
                MTXTrace.WriteLog("i-MATRIX.DesignerModule", MTXTrace.enDebugType.Error, ex.ToString());
            }
        }

        #endregion
    }
}
