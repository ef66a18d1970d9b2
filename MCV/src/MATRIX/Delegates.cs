namespace MCV.MATRIX
{
    /// <summary>
    /// Called by the host with the data source to run (its SQL bound), the caller's tag, and
    /// whether the host found it.
    /// </summary>
    public delegate void DataSourceFillDelegate(IDataSource ds, object tag, bool success, string err);

    /// <summary>
    /// Called by the host with the caller's tag and the range the user picked in Excel.
    /// </summary>
    public delegate void ExcelRangeSelectDelegate(object tag, string newRange);

    /// <summary>What kind of Excel range a picker asks the host for.</summary>
    public enum enExcelRangeType
    {
        Range,
        SingleCell,
        PivotField
    }

    /// <summary>Commands the condition pane sends to its host.</summary>
    public enum enCommandType
    {
        Back,
        Sort,
        Refresh,
        Print,
        RefreshData,
        ShowConditionControl,
        miEditReport,
        miPrint,
        miRefresh,
        miExport,
        miHeader,
        miSheetName,
        miStatusBar,
        miFormlaBar,
        miFreezePanes,
        miPivotFieldSetting,
        miViewSave,
        miMultiLanguage
    }
}
