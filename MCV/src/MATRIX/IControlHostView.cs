using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace MCV.MATRIX
{
    /// <summary>
    /// The host of the condition pane (the Excel add-in, the designer, the report service or the
    /// portal): gives the controls the Excel cells and ranges, the report's data sources and
    /// macros, and takes their commands.
    /// </summary>
    public interface IControlHostView
    {
        bool IsDesignerMode { get; }

        bool IsRuntimeDesign { get; set; }

        bool HidePrevSheetConditionControl { get; }

        bool ShowConditionViewerScrollBar { get; }

        int GetCalendarWeeklyDefineDay { get; }

        object propertyWindow { get; set; }

        object propertyWPFWindow { get; set; }

        List<string> getVariables();

        object getConnection();

        object getApplication();

        string getRangeValue(string rangeName);

        List<IRangeValue> getRangeValues(List<string> rangeNames);

        bool setRangeValue(IRangeValue rangeValue, AutoResetEvent wait = null);

        bool setRangeValues(List<IRangeValue> rangeValues);

        bool setControlValue(IRangeValue rangeValue);

        List<IDataSource> getDataSourceList();

        bool UpdateDataSource(IDataSource ds, object tag, DataSourceFillDelegate action);

        void UpdateDataSourceDistinct(IDataSource ds, object tag, DataSourceFillDelegate action);

        string getBindSQL(string sql);

        DataTable getListFillRange(string range);

        List<string> getPivotFieldItems(string fieldName, bool checkedValue);

        void setPivotFieldValue(string fieldName, string fieldValue);

        List<ExcelPivotField> getPivotFieldList();

        void getExcelRange(enExcelRangeType type, string beforeRangeName, object tag, ExcelRangeSelectDelegate action);

        List<string> getExcelRangeNames();

        List<string> getWorkSheetNames();

        string getActiveSheetName();

        void setActiveWorkSheet(string code, string name);

        void SheetNameChange();

        void OnCommand(enCommandType type, object value);

        bool MacroCall(string macroName, string controlName, string value);

        void ShowQueryEditor();

        void ShowPropertyWindow(bool isShow);

        void setControlSize(double size);

        void EnableAllMenu(bool bEnable);

        void SetBorderStyle(string rngName);

        bool IsReportCacheMode();

        bool IsViewerOpenning();
    }
}
