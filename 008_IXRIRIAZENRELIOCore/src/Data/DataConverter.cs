/*
 * Builds an in-memory ADO Recordset from a DataTable. Each column becomes an appended field, with
 * its ADO type chosen by TranslateType. The recordset is then opened with no connection, and each
 * row is added through AddNew. AddNew pairs a column-name array with a value buffer that is reused
 * for every row. The source rows can also be removed as they are copied.
 */
using System;
using System.Linq;
using ADODB;
using System.Data;

namespace IXRIRIA.ZENRELIO.Core.Data
{
    public static class DataConverter
    {
        public static Recordset ConvertToRecordset(DataTable inTable, bool removeRow = false)
        {
            Recordset result = new RecordsetClass();
            // A client-side cursor is set before Open because the recordset has no connection or
            // data source to host a cursor.
            result.CursorLocation = CursorLocationEnum.adUseClient;

            ADODB.Fields resultFields = result.Fields;

            // myData becomes the ordered list of field names for AddNew, and myDestData is the
            // matching buffer of one row's values.
            object[] myData = new object[inTable.Columns.Count];
            object[] myDestData = new object[inTable.Columns.Count];

            DataColumnCollection columns = inTable.Columns;

            int i = 0;
            foreach (DataColumn column in columns)
            {
                // Nullable columns get adFldIsNullable, and MaxLength is passed as the field size;
                // DataColumn reports MaxLength as -1 when it is unset.
                resultFields.Append(column.ColumnName, TranslateType(column.DataType), column.MaxLength, column.AllowDBNull ? FieldAttributeEnum.adFldIsNullable : FieldAttributeEnum.adFldUnspecified, null);
                myData[i++] = column.ColumnName;
            }

            // All fields have to be appended before Open, and passing Type.Missing as source and
            // connection opens the recordset empty.
            result.Open(System.Type.Missing, System.Type.Missing, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockOptimistic, 0);

            if (removeRow == true)
            {
                // The counter only sets how many passes run. Each pass copies the current first
                // row and then removes it, so a 3-row table is copied in the order of rows 0, 1
                // and 2 and ends up empty.
                for (int nRow = inTable.Rows.Count - 1; nRow >= 0; nRow--)
                {
                    DataRow dr = inTable.Rows[0];
                    for (int nCol = 0; nCol < columns.Count; nCol++)
                        myDestData[nCol] = dr[nCol];

                    result.AddNew(myData, myDestData);
                    // The buffer is cleared after each AddNew so it holds no values from the row
                    // just added.
                    Array.Clear(myDestData, 0, myDestData.Length);

                    inTable.Rows.Remove(dr);
                }
            }
            else
            {
                foreach (DataRow dr in inTable.Rows)
                {
                    for (int nCol = 0; nCol < columns.Count; nCol++)
                        myDestData[nCol] = dr[nCol];

                    result.AddNew(myData, myDestData);
                    Array.Clear(myDestData, 0, myDestData.Length);
                }
            }

            // AddNew leaves the cursor on the last record added, so rewinding puts it on the
            // first; an empty result skips MoveFirst.
            if (0 < result.RecordCount)
                result.MoveFirst();

            return result;
        }

        public static DataTypeEnum TranslateType(Type columnType)
        {
            // Types are matched by full name. Decimal maps to adCurrency, and String or any type
            // not listed, such as System.Guid, falls through to adVarWChar.
            switch (columnType.UnderlyingSystemType.ToString())
            {
                case "System.Boolean":
                    return DataTypeEnum.adBoolean;
                case "System.Byte":
                    return DataTypeEnum.adUnsignedTinyInt;
                case "System.Char":
                    return DataTypeEnum.adWChar;
                case "System.DateTime":
                    return DataTypeEnum.adDate;
                case "System.Decimal":
                    return DataTypeEnum.adCurrency;
                case "System.Double":
                    return DataTypeEnum.adDouble;
                case "System.Int16":
                    return DataTypeEnum.adSmallInt;
                case "System.Int32":
                    return DataTypeEnum.adInteger;
                case "System.Int64":
                    return DataTypeEnum.adBigInt;
                case "System.SByte":
                    return DataTypeEnum.adTinyInt;
                case "System.Single":
                    return DataTypeEnum.adSingle;
                case "System.UInt16":
                    return DataTypeEnum.adUnsignedSmallInt;
                case "System.UInt32":
                    return DataTypeEnum.adUnsignedInt;
                case "System.UInt64":
                    return DataTypeEnum.adUnsignedBigInt;
                case "System.String":
                default:
                    return DataTypeEnum.adVarWChar;
            }
        }
    }
}
