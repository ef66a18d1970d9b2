namespace IxriRia.ComLib
{
    /// <summary>
    /// ExecuteOrder Enumeration
    /// MetaEditor, SqlEditor, ControlSheetEditor, QueryBuilder
    /// </summary>
    public enum ExecuteOrder
    {
        /// <summary>
        /// Values are zero-based, so default(ExecuteOrder) is MetaEditor.
        /// </summary>
        MetaEditor = 0,
        SqlEditor = 1,
        ControlSheetEditor = 2,
        QueryBuilder = 3
    }
}
