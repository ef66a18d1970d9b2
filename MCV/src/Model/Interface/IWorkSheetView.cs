using System.Collections.Generic;
using MCV.UI.DesignTool;

namespace MCV.Model
{
    /// <summary>
    /// The view of one sheet (WorkSheetUI): the canvas that holds the controls of a WorkSheet.
    /// </summary>
    public interface IWorkSheetView
    {
        WorkSheet WorkSheet { get; set; }

        IDesignerSelection Selection { get; }

        void AddControl(IBaseControl ctl);

        void RemoveControl(IBaseControl ctl);

        void RemoveControl(BaseControlModel model);

        void Select(List<BaseControlModel> models);

        void ClearControls();

        System.Windows.Size getViewerSize();
    }
}
