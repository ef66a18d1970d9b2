// Stand-in for Add-in Express (AddinExpress.MSO): ADXExcelAppEvents, the component that relays Excel's application
// events to the module. It subscribes to the host application (stubs/Excel's AppEvents_Event) when the module connects.
using System;
using System.ComponentModel;
using Microsoft.Office.Interop.Excel;

namespace AddinExpress.MSO
{
    public delegate void ADXHostActiveObject_EventHandler(object sender, object hostObj);
    public delegate void ADXExcelSheet_EventHandler(object sender, object sheet, object range);
    public delegate void ADXExcelSheetBefore_EventHandler(object sender, ADXExcelSheetBeforeEventArgs e);
    public delegate void ADXHostBeforeAction_EventHandler(object sender, ADXHostBeforeActionEventArgs e);
    public delegate void ADXHostBeforeSave_EventHandler(object sender, ADXHostBeforeSaveEventArgs e);
    public delegate void ADXExcelWorkbook_EventHandler(object sender, object workbook, object sheet);
    public delegate void ADXHostWindow_EventHandler(object sender, object hostObj, object window);

    public class ADXHostBeforeActionEventArgs : EventArgs
    {
        public ADXHostBeforeActionEventArgs(object hostObject, bool cancel) { HostObject = hostObject; Cancel = cancel; }
        public object HostObject { get; }
        public bool Cancel { get; set; }
    }

    public class ADXHostBeforeSaveEventArgs : ADXHostBeforeActionEventArgs
    {
        public ADXHostBeforeSaveEventArgs(object hostObject, bool saveAsUI, bool cancel) : base(hostObject, cancel) { SaveAsUI = saveAsUI; }
        public bool SaveAsUI { get; }
    }

    public class ADXExcelSheetBeforeEventArgs : EventArgs
    {
        public ADXExcelSheetBeforeEventArgs(object sheet, object range, bool cancel) { Sheet = sheet; Range = range; Cancel = cancel; }
        public object Sheet { get; }
        public object Range { get; }
        public bool Cancel { get; set; }
    }

    public class ADXExcelAppEvents : Component, IADXConnectable
    {
        AppEvents_Event _app;

        public ADXExcelAppEvents(IContainer container) { container?.Add(this); }

        public event ADXHostActiveObject_EventHandler NewWorkbook;
        public event ADXExcelSheet_EventHandler SheetSelectionChange;
        public event ADXExcelSheetBefore_EventHandler SheetBeforeDoubleClick;
        public event ADXExcelSheetBefore_EventHandler SheetBeforeRightClick;
        public event ADXHostActiveObject_EventHandler SheetActivate;
        public event ADXHostActiveObject_EventHandler SheetDeactivate;
        public event ADXHostActiveObject_EventHandler SheetCalculate;
        public event ADXHostActiveObject_EventHandler WorkbookOpen;
        public event ADXHostActiveObject_EventHandler WorkbookActivate;
        public event ADXHostActiveObject_EventHandler WorkbookDeactivate;
        public event ADXHostBeforeAction_EventHandler WorkbookBeforeClose;
        public event ADXHostBeforeSave_EventHandler WorkbookBeforeSave;
        public event ADXExcelWorkbook_EventHandler WorkbookNewSheet;
        public event ADXHostWindow_EventHandler WindowResize;
        public event ADXHostWindow_EventHandler WindowActivate;
        public event EventHandler AfterCalculate;

        void IADXConnectable.Connect(ADXAddinModule module)
        {
            _app = module.HostApplication as AppEvents_Event;
            if (_app == null) return;
            _app.NewWorkbook += OnNewWorkbook;
            _app.SheetSelectionChange += OnSheetSelectionChange;
            _app.SheetBeforeDoubleClick += OnSheetBeforeDoubleClick;
            _app.SheetBeforeRightClick += OnSheetBeforeRightClick;
            _app.SheetActivate += OnSheetActivate;
            _app.SheetDeactivate += OnSheetDeactivate;
            _app.SheetCalculate += OnSheetCalculate;
            _app.WorkbookOpen += OnWorkbookOpen;
            _app.WorkbookActivate += OnWorkbookActivate;
            _app.WorkbookDeactivate += OnWorkbookDeactivate;
            _app.WorkbookBeforeClose += OnWorkbookBeforeClose;
            _app.WorkbookBeforeSave += OnWorkbookBeforeSave;
            _app.WorkbookNewSheet += OnWorkbookNewSheet;
            _app.WindowResize += OnWindowResize;
            _app.WindowActivate += OnWindowActivate;
            _app.AfterCalculate += OnAfterCalculate;
        }

        void IADXConnectable.Disconnect()
        {
            if (_app == null) return;
            _app.NewWorkbook -= OnNewWorkbook;
            _app.SheetSelectionChange -= OnSheetSelectionChange;
            _app.SheetBeforeDoubleClick -= OnSheetBeforeDoubleClick;
            _app.SheetBeforeRightClick -= OnSheetBeforeRightClick;
            _app.SheetActivate -= OnSheetActivate;
            _app.SheetDeactivate -= OnSheetDeactivate;
            _app.SheetCalculate -= OnSheetCalculate;
            _app.WorkbookOpen -= OnWorkbookOpen;
            _app.WorkbookActivate -= OnWorkbookActivate;
            _app.WorkbookDeactivate -= OnWorkbookDeactivate;
            _app.WorkbookBeforeClose -= OnWorkbookBeforeClose;
            _app.WorkbookBeforeSave -= OnWorkbookBeforeSave;
            _app.WorkbookNewSheet -= OnWorkbookNewSheet;
            _app.WindowResize -= OnWindowResize;
            _app.WindowActivate -= OnWindowActivate;
            _app.AfterCalculate -= OnAfterCalculate;
            _app = null;
        }

        void OnNewWorkbook(Workbook wb) => NewWorkbook?.Invoke(this, wb);
        void OnSheetSelectionChange(object sh, Range target) => SheetSelectionChange?.Invoke(this, sh, target);
        void OnSheetActivate(object sh) => SheetActivate?.Invoke(this, sh);
        void OnSheetDeactivate(object sh) => SheetDeactivate?.Invoke(this, sh);
        void OnSheetCalculate(object sh) => SheetCalculate?.Invoke(this, sh);
        void OnWorkbookOpen(Workbook wb) => WorkbookOpen?.Invoke(this, wb);
        void OnWorkbookActivate(Workbook wb) => WorkbookActivate?.Invoke(this, wb);
        void OnWorkbookDeactivate(Workbook wb) => WorkbookDeactivate?.Invoke(this, wb);
        void OnWorkbookNewSheet(Workbook wb, object sh) => WorkbookNewSheet?.Invoke(this, wb, sh);
        void OnWindowResize(Workbook wb, Window wn) => WindowResize?.Invoke(this, wb, wn);
        void OnWindowActivate(Workbook wb, Window wn) => WindowActivate?.Invoke(this, wb, wn);
        void OnAfterCalculate() => AfterCalculate?.Invoke(this, EventArgs.Empty);

        void OnSheetBeforeDoubleClick(object sh, Range target, ref bool cancel)
        {
            var e = new ADXExcelSheetBeforeEventArgs(sh, target, cancel);
            SheetBeforeDoubleClick?.Invoke(this, e);
            cancel = e.Cancel;
        }

        void OnSheetBeforeRightClick(object sh, Range target, ref bool cancel)
        {
            var e = new ADXExcelSheetBeforeEventArgs(sh, target, cancel);
            SheetBeforeRightClick?.Invoke(this, e);
            cancel = e.Cancel;
        }

        void OnWorkbookBeforeClose(Workbook wb, ref bool cancel)
        {
            var e = new ADXHostBeforeActionEventArgs(wb, cancel);
            WorkbookBeforeClose?.Invoke(this, e);
            cancel = e.Cancel;
        }

        void OnWorkbookBeforeSave(Workbook wb, bool saveAsUI, ref bool cancel)
        {
            var e = new ADXHostBeforeSaveEventArgs(wb, saveAsUI, cancel);
            WorkbookBeforeSave?.Invoke(this, e);
            cancel = e.Cancel;
        }
    }
}
