namespace IXRIRIA.WPF.Common.Enumerations
{
    /// <summary>
    /// The events the query editor raises to its host (EditorEvent) and the kinds of result a
    /// request completes.
    /// </summary>
    public enum QueryEventType
    {
        NONE,
        SQL,
        EXCEL,
        LISTPLAY,
        OLAPPLAY,
        PlayPartial,
        OpenWizard,
        CloseWizard,
        DBConnected,
        ConnectionChanged,
        QueryDbListResult,
        TabItemSelected,
        TableInfo,
        TableDefineCompleted,
        TableFormCompleted,
        CreateInputCompleted,
        GenerateDataCompleted,
        CRUDTemplate,
        Save,
        DataSourceSaved,
        ExportingComplete,
        QueryEditorClosed,
        WindowClosed,
        // The names the designer module's editor plugin (010 QueryEditoryCtrl) reads the events
        // above under: list play and OLAP play, the range variables' values (EXCEL), the schema
        // tree's table commands and the File menu's close.
        PlayFull = LISTPLAY,
        PlayInsert = OLAPPLAY,
        OnRangeSave = EXCEL,
        TableDefine = TableDefineCompleted,
        TableForm = TableFormCompleted,
        CreateInputScreen = CreateInputCompleted,
        GenerateData = GenerateDataCompleted,
        Close = WindowClosed,
    }
}
