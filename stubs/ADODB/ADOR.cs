// Stand-in for the ADO recordset COM interop (ADOR): the same objects as the ADODB stand-in, typed with
// the ADOR enums, so a recordset can be handed on as either.
namespace ADOR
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

    public class Recordset : ADODB.Recordset
    {
        public Recordset() : base(new Fields()) { }

        public new Fields Fields { get { return (Fields)base.Fields; } }

        public new CursorLocationEnum CursorLocation
        {
            get { return (CursorLocationEnum)base.CursorLocation; }
            set { base.CursorLocation = (ADODB.CursorLocationEnum)value; }
        }

        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            base.Open(Source, ActiveConnection, (ADODB.CursorTypeEnum)CursorType, (ADODB.LockTypeEnum)LockType, Options);
        }
    }

    public class Fields : ADODB.Fields
    {
        public new Field this[object Index] { get { return (Field)base[Index]; } }

        public void Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib, object FieldValue)
        {
            base.Append(Name, (ADODB.DataTypeEnum)Type, DefinedSize, (ADODB.FieldAttributeEnum)Attrib, FieldValue);
        }

        protected override ADODB.Field CreateField() { return new Field(); }
    }

    public class Field : ADODB.Field
    {
        public new DataTypeEnum Type { get { return (DataTypeEnum)base.Type; } }
    }
}
