using System;
using ADOR;
using System.Data;

namespace IXRIRIA.ZENRELIO.Core.Data
{
  public static class DataConverter
  {
    /// <summary>
    /// ADO type codes the server sends for each column of a result.
    /// </summary>
    public enum enADOType
    {
      adTinyInt = 16, adInteger = 3, adBigInt = 20, adDouble = 5, adVarNumeric = 139,
      adDate = 7, adDBTime = 134, adDBTimeStamp = 135
    }

    /// <summary>
    /// ADO의 Recordset으로 변경한다
    /// </summary>
    /// <param name="inTable"></param>
    /// <param name="removeRow"></param>
    /// <returns></returns>
    public static ADOR.Recordset ConvertToRecordset(DataTable inTable, bool removeRow = false)
    {

      // Creates the ADO recordset through its COM class id, so no interop constructor is needed.
      ADOR.Recordset result =
         (ADOR.Recordset)
         Activator.CreateInstance(
         Type.GetTypeFromCLSID(new Guid("00000535-0000-0010-8000-00AA006D2EA4")));

      // Client-side cursor lets the recordset be opened with no connection and filled in memory.
      result.CursorLocation = CursorLocationEnum.adUseClient;

      ADOR.Fields resultFields = result.Fields;
      // Field names and values are passed to AddNew as parallel arrays in column order.
      object[] cols = new object[inTable.Columns.Count];
      object[] vals = new object[inTable.Columns.Count];

      DataColumnCollection columns = inTable.Columns;

      int ix = 0;
      foreach (DataColumn column in columns)
      {
        //ADO의 DataType 과 .NET의 DataType을 맞추어준다
          resultFields.Append(column.ColumnName, TranslateType(column.DataType), column.MaxLength, 
              column.AllowDBNull ? FieldAttributeEnum.adFldIsNullable:FieldAttributeEnum.adFldUnspecified
              , null);
        cols[ix++] = column.ColumnName;
      }

      // Missing source and connection open an empty disconnected recordset built from the appended
      // fields.
      result.Open(Type.Missing, Type.Missing,
            CursorTypeEnum.adOpenStatic,
            LockTypeEnum.adLockOptimistic, 0);

      if (removeRow)
      {
        // The loop counter counts the rows still to take; each pass reads the first row not yet
        // taken, since Delete shrinks the table only when the row was added and not yet accepted.
        for (int kx = inTable.Rows.Count - 1; kx >= 0; kx--)
        {
          DataRow irow = inTable.Rows[inTable.Rows.Count - 1 - kx];
          {
            for (int jx = 0; jx < columns.Count; jx++)
            {
              vals[jx] = irow[jx];
            }
          }

          result.AddNew(cols, vals);
          // Values are cleared after each row so no reference stays held until the next fill.
          Array.Clear(vals, 0, vals.Length);

          irow.Delete();
        }
      }
      else
      {
        foreach (DataRow row in inTable.Rows)
        {
          for (int jx = 0; jx < columns.Count; jx++)
          {
            vals[jx] = row[jx];
          }

          result.AddNew(cols, vals);
          Array.Clear(vals, 0, vals.Length);
        }
      }
      // MoveFirst is skipped on an empty recordset, where moving would fail.
      if (0 < result.RecordCount) result.MoveFirst();

      return result;
    }

    /// <summary>
    /// DataTable의 데이터 형식 -> ADO 형식으로 변경한다
    /// </summary>
    /// <param name="columnType"></param>
    /// <returns></returns>
    public static DataTypeEnum TranslateType(Type columnType)
    {
      // Matching on the full type name means any type not listed falls to the default case.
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
          // Decimal maps to currency, so precision follows the ADO currency type.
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
        default:
          return DataTypeEnum.adVarWChar;
      }
    }
  }
}
