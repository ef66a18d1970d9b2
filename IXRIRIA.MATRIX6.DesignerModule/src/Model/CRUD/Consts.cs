/*
 * Defines the CRUD settings enums: column data and key types, execution kind and option, save mode
 * and DML statement type.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Model.CRUD
{
    /// <summary>
    /// Members take implicit values 0 to 5 by position, so reordering them changes their values.
    /// </summary>
    public enum enDataType
    {
        Numeric,
        String,
        DateTime8,
        DateTimeNow,
        UserCode,
        CLOB,
    }

    public enum enKeyType
    {
        None        = 0,
        NotNull     = 1,
        NullAble    = 2,
        Primary     = 3
    }

    public enum enExecutionType
    {
        Table   = 0,
        SQL     = 1,
        CRUD = 2,
        SERVICE = 3,
        /// <summary>
        /// Query is an alias of SQL, so both are 1 and compare equal.
        /// </summary>
        Query = SQL,
    }

    public enum enExecutionOption
    {
        RowByRow    = 0,
        Once        = 1
    }

    public enum enSaveMode
    {
        All         = 0,
        InsertOnly  = 1,
        UpdateOnly  = 2,
    }

    public enum enDMLType
    {
        DeleteInsert= 0,
        Insert      = 1,
        Delete      = 2,
        Merge       = 3
    }
}
