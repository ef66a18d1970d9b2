using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Model;
using IXRIRIA.MATRIX6.ExcelModule.UI.Condition;
using MCV.MATRIX;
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
        /// Starts the report designer (a second Excel in designer mode, Designer) and hands it the report:
        /// with isEdit the book "code;name;description;folder" is opened in it, else a new report from the
        /// property's template.
        /// </summary>
        public virtual void CreateMATRIXDesigner(MatrixProperty property, string book, bool isEdit)
        {
            if (Designer == null) Designer = new XLModuleHelper();
            if (Designer.ExcelApp == null) Designer.CreateXLModule(property);
            if (isEdit && !string.IsNullOrEmpty(book))
                Designer.InvokeMethod("Open", book.Split(';'), true);
            else
                Designer.InvokeMethod("New", new object[] { property.TemplateURL }, true);
        }

        /// <summary>
        /// The condition designer window (the designer module's plugin host of the MCV designer) while it is open.
        /// </summary>
        public DesignerModule.CommonUI.WndConditionDesignerHost DesignerHost { get; protected set; }

        /// <summary>
        /// Shows the condition designer on the active book's conditions at its active sheet (opened on first
        /// show), or hides it (while a range is picked in the sheet). Its commands are answered by this add-in's
        /// condition host; a saved document becomes the book's conditions. Closing it enables the menus again.
        /// </summary>
        public virtual void ShowConditionDesignerHost(bool isShow)
        {
            if (DesignerHost != null)
            {
                if (isShow) DesignerHost.Show(); else DesignerHost.Hide();
                return;
            }
            BookModel wb = _vm.Activebook;
            if (!isShow || wb == null) return;
            SheetModel sh = _vm.ActiveSheet;
            DesignerHost = new DesignerModule.CommonUI.WndConditionDesignerHost(_module.Property, wb, sh == null ? "" : sh.ConditionSheetCode, sh == null ? "" : sh.Name);
            var host = DesignerHost;
            host.OnCommand += args => host.Dispatcher.Invoke(new System.Action(() => AnswerDesigner(wb, args)));
            host.Closed += (s, e) =>
            {
                DesignerHost = null;
                _vm.IsConditionDesigner = false;
                _module.EnableAllMenu(true);
            };
            _vm.IsConditionDesigner = true;
            host.Show();
        }

        /// <summary>
        /// A command of the condition designer, answered (Result) by this add-in's condition host for the book.
        /// </summary>
        protected virtual void AnswerDesigner(BookModel wb, ExecuteCommandArgs args)
        {
            IControlHostView view = new belveLiaConditionViewer(_module, _vm);
            switch (args.Command)
            {
                case "OnDocumentSave":
                    wb.ConditionInfoXML = args.Param[0];
                    if (wb.ControlViewer != null) wb.ControlViewer.LoadDocument(wb.ConditionInfoXML);
                    break;
                case "BindSQLText":
                    args.Result = view.getBindSQL(args.Param[0]) ?? "";
                    break;
                case "GetRefRange":
                    args.Result = "";
                    view.getExcelRange((enExcelRangeType)int.Parse(args.Param[0]), args.Param[1], null, (tag, address) => args.Result = address);
                    break;
                case "GetWorkSheetNames":
                    args.Result = Global.SerializeXML(view.getWorkSheetNames());
                    break;
                case "GetExcelRangeNames":
                    args.Result = Global.SerializeXML(view.getExcelRangeNames());
                    break;
                case "GetPivotFieldList":
                    args.Result = Global.SerializeXML(view.getPivotFieldList());
                    break;
                case "ShowQueryEditor":
                    view.ShowQueryEditor();
                    break;
                case "SetBorderStyle":
                    view.SetBorderStyle(args.Param[0]);
                    break;
            }
        }

        public virtual void CloseConditionDesignerHost()
        {
            if (DesignerHost != null) DesignerHost.Close();
            if (Designer == null) return;
            Designer.Dispose();
            Designer = null;
        }
    }
}
