using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using Excel = Microsoft.Office.Interop.Excel;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// The report conditions of the books: each book's condition viewer (MCV), shown in the
    /// condition task pane, and the condition designer (a second Excel run by the designer module).
    /// </summary>
    public abstract class ConditionViewModelBase
    {
        protected readonly AddinModule _module;
        protected readonly ExcelViewModel _vm;

        protected ConditionViewModelBase(AddinModule module, ExcelViewModel vm)
        {
            _module = module;
            _vm = vm;
        }

        /// <summary>
        /// The condition designer's Excel (null until CreateMATRIXDesigner).
        /// </summary>
        public XLModuleHelper Designer { get; protected set; }

        /// <summary>
        /// Gives the book its condition viewer, hosted by this add-in.
        /// </summary>
        public virtual void CreateControlViewer(BookModel book)
        {
            if (book.ControlViewer != null) return;
            book.ControlViewer = new MCV.Viewer();
            book.ControlViewer.MATRIXViewer = new belveLiaConditionViewer(_module, _vm);
        }

        /// <summary>
        /// Loads the book's condition form into its viewer and shows it.
        /// </summary>
        public virtual void CreateCondition(BookModel wb)
        {
            CreateControlViewer(wb);
            if (!string.IsNullOrEmpty(wb.ConditionInfoXML)) wb.ControlViewer.LoadDocument(wb.ConditionInfoXML);
            wb.IsConditionCreate = true;
            _vm.ShowConditionView(wb);
        }

        /// <summary>
        /// Creates the book's conditions when they are not there yet.
        /// </summary>
        public virtual void CheckCondition(BookModel wb, MatrixFileArgs args)
        {
            if (!wb.IsConditionCreate) CreateCondition(wb);
        }

        /// <summary>
        /// Height of the book's active condition sheet (0: none).
        /// </summary>
        public virtual int ConditionHeight(BookModel wb)
        {
            if (wb == null || wb.ControlViewer == null) return 0;
            return (int)wb.ControlViewer.getActiveSheetSize();
        }

        /// <summary>
        /// Shows the condition sheet of the active Excel sheet (the drill bar on a detail sheet).
        /// </summary>
        public virtual void SetActiveSheet(BookModel wb, SheetModel sh, bool isDetailSheet)
        {
            if (wb == null || wb.ControlViewer == null) return;
            if (isDetailSheet) wb.ControlViewer.SetActiveWorkSheet(MCV.Viewer.BackSheetName, MCV.Viewer.BackSheetName);
            else wb.ControlViewer.SetActiveWorkSheet(sh.ConditionSheetCode, sh.Name);
            var view = _module.GetConditionView(false);
            if (view != null) view.SetSize(wb.ControlViewer);
        }

        /// <summary>
        /// The condition pane follows Excel's window: hidden while Excel is minimized.
        /// </summary>
        public virtual void SetWindowState(Excel.XlWindowState state)
        {
            var view = _module.GetConditionView(false);
            if (view != null) view.Visible = state != Excel.XlWindowState.xlMinimized;
        }

        /// <summary>
        /// Starts the condition designer on the report ("code;name;description;folder" when editing).
        /// </summary>
        public virtual void CreateMATRIXDesigner(MatrixProperty property, string book, bool isEdit)
        {
            if (Designer == null) Designer = new XLModuleHelper();
            Designer.CreateXLModule(property);
        }

        public virtual void ShowConditionDesignerHost(bool isShow)
        {
            if (Designer != null && Designer.ExcelApp != null) Designer.ExcelApp.Visible = isShow;
        }

        public virtual void CloseConditionDesignerHost()
        {
            if (Designer == null) return;
            Designer.Dispose();
            Designer = null;
        }
    }
}
