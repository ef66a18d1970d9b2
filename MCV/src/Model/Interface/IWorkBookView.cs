using System.Collections.Generic;
using System.Data;
using MCV.Collection;
using MCV.MATRIX;

namespace MCV.Model
{
    /// <summary>
    /// The view of a whole condition document (WorkBookUI): the models reach the host and the other
    /// controls through it.
    /// </summary>
    public interface IWorkBookView
    {
        Document Model { get; set; }

        IControlHostView ControlHost { get; set; }

        bool IsRuntimeDesign { get; set; }

        object propertyWindow { get; set; }

        object propertyWPFWindow { get; set; }

        void setRangeValue(string name, string value);

        void ControlValueChanged(BaseControlModel control);

        void ControlRefresh(string id, bool isSelectedAll = false);

        void doRefresh(string controls);

        void AfterRefresh(IAfterRefreshSupport ctl);

        void MacroCall(string macroName, string controlName, string value);

        bool UpdateDataSource(IDataSource ds, object tag, DataSourceFillDelegate action);

        bool UpdateDataSourceDistinct(DataSource ds, object tag, DataSourceFillDelegate action);

        KeyValueCollection getDataSourceList();

        DataTable getListFillRange(string range);

        DataTable getPivotFieldItems(string fieldName, bool enableAll);

        List<string> getWorkSheetNames();

        void getExcelRange(enExcelRangeType type, string beforeRangeName, object tag, ExcelRangeSelectDelegate action);
    }
}
