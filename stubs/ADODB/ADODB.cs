// Stand-in for the ADO COM interop (ADODB): Recordset, Fields and Field kept over a DataTable, with the
// enums the suite uses. Only the members the code calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace ADODB
{
    public enum CursorLocationEnum { adUseServer = 2, adUseClient = 3 }
    public enum CursorTypeEnum { adOpenStatic = 3 }
    public enum LockTypeEnum { adLockOptimistic = 3 }
    public enum FieldAttributeEnum { adFldUnspecified = -1, adFldIsNullable = 0x20 }
    public enum ObjectStateEnum { adStateClosed = 0, adStateOpen = 1 }

    public enum DataTypeEnum
    {
        adSmallInt = 2, adInteger = 3, adSingle = 4, adDouble = 5, adCurrency = 6, adDate = 7, adBoolean = 11,
        adTinyInt = 16, adUnsignedTinyInt = 17, adUnsignedSmallInt = 18, adUnsignedInt = 19, adBigInt = 20,
        adUnsignedBigInt = 21, adWChar = 130, adVarWChar = 202
    }

    /// <summary>
    /// Rows of a DataTable with a current position: BOF before the first row, EOF after the last
    /// (both on an empty recordset).
    /// </summary>
    public class Recordset
    {
        internal readonly DataTable Table = new DataTable();
        private readonly Fields _fields;
        private int _position = -1;

        public Recordset() : this(new Fields()) { }

        protected Recordset(Fields fields)
        {
            _fields = fields;
            fields.Owner = this;
        }

        public Fields Fields { get { return _fields; } }
        public CursorLocationEnum CursorLocation { get; set; } = CursorLocationEnum.adUseServer;
        public int State { get; private set; }
        public int RecordCount { get { return Table.Rows.Count; } }
        public bool BOF { get { return _position < 0 || Table.Rows.Count == 0; } }
        public bool EOF { get { return _position >= Table.Rows.Count; } }

        internal DataRow Current
        {
            get
            {
                if (BOF || EOF) throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
                return Table.Rows[_position];
            }
        }

        /// <summary>
        /// With no source the recordset opens empty, on the fields appended before.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            State = (int)ObjectStateEnum.adStateOpen;
            _position = 0;
        }

        /// <summary>
        /// Adds a row holding the values given for the named fields, and makes it current.
        /// </summary>
        public void AddNew(object FieldList, object Values)
        {
            DataRow row = Table.NewRow();
            object[] names = FieldList as object[] ?? new[] { FieldList };
            object[] values = Values as object[] ?? new[] { Values };
            for (int i = 0; i < names.Length; i++)
                row[Convert.ToString(names[i])] = values[i] ?? DBNull.Value;
            Table.Rows.Add(row);
            _position = Table.Rows.Count - 1;
        }

        public void MoveFirst() { _position = 0; }

        public void MoveNext()
        {
            if (EOF) throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            _position++;
        }

        public void Close()
        {
            State = (int)ObjectStateEnum.adStateClosed;
        }
    }

    public class Fields : IEnumerable
    {
        private readonly List<Field> _items = new List<Field>();
        internal Recordset Owner;

        public int Count { get { return _items.Count; } }

        /// <summary>
        /// By position or by name (names are matched without regard to case).
        /// </summary>
        public Field this[object Index]
        {
            get
            {
                if (Index is string name)
                    return _items.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
                        ?? throw new IndexOutOfRangeException("Item cannot be found in the collection: " + name);
                return _items[Convert.ToInt32(Index)];
            }
        }

        public void Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib, object FieldValue)
        {
            DataColumn column = Owner.Table.Columns.Add(Name, ClrType(Type));
            Field field = CreateField();
            field.Owner = Owner;
            field.Column = column;
            field.Type = Type;
            field.DefinedSize = DefinedSize;
            _items.Add(field);
        }

        protected virtual Field CreateField() { return new Field(); }

        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }

        private static Type ClrType(DataTypeEnum type)
        {
            switch (type)
            {
                case DataTypeEnum.adBoolean: return typeof(bool);
                case DataTypeEnum.adUnsignedTinyInt: return typeof(byte);
                case DataTypeEnum.adTinyInt: return typeof(sbyte);
                case DataTypeEnum.adSmallInt: return typeof(short);
                case DataTypeEnum.adUnsignedSmallInt: return typeof(ushort);
                case DataTypeEnum.adInteger: return typeof(int);
                case DataTypeEnum.adUnsignedInt: return typeof(uint);
                case DataTypeEnum.adBigInt: return typeof(long);
                case DataTypeEnum.adUnsignedBigInt: return typeof(ulong);
                case DataTypeEnum.adSingle: return typeof(float);
                case DataTypeEnum.adDouble: return typeof(double);
                case DataTypeEnum.adCurrency: return typeof(decimal);
                case DataTypeEnum.adDate: return typeof(DateTime);
                default: return typeof(string);
            }
        }
    }

    /// <summary>
    /// A column; Value reads and writes it in the current row.
    /// </summary>
    public class Field
    {
        internal Recordset Owner;
        internal DataColumn Column;

        public string Name { get { return Column.ColumnName; } }
        public DataTypeEnum Type { get; internal set; }
        public int DefinedSize { get; internal set; }

        public object Value
        {
            get { return Owner.Current[Column]; }
            set { Owner.Current[Column] = value ?? DBNull.Value; }
        }
    }
}
