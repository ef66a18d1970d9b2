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
        PlayFull,
        PlayInsert,
        PlayPartial,
        OpenWizard,
        CloseWizard,
        DBConnected,
        ConnectionChanged,
        QueryDbListResult,
        TabItemSelected,
        TableInfo,
        TableDefine,
        TableDefineCompleted,
        TableForm,
        TableFormCompleted,
        CreateInputScreen,
        CreateInputCompleted,
        GenerateData,
        GenerateDataCompleted,
        CRUDTemplate,
        OnRangeSave,
        Save,
        DataSourceSaved,
        ExportingComplete,
        QueryEditorClosed,
        WindowClosed,
        Close,
    }
}
