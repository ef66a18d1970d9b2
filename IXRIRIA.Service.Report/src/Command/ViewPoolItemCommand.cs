using System;
using System.Windows.Input;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.Service.Report.Model;
using IXRIRIA.Service.Report.Pool;

namespace IXRIRIA.Service.Report.Command
{
    /// <summary>
    /// Shows the hidden spreadsheet application of a pooled instance (the command parameter).
    /// </summary>
    public class ViewPoolItemCommand : ICommand
    {
        private readonly ReportServiceViewModel _vm;

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public ViewPoolItemCommand(ReportServiceViewModel vm)
        {
            _vm = vm;
        }

        public bool CanExecute(object parameter)
        {
            var item = parameter as XLItem;
            return item != null && item.XLModule != null;
        }

        public void Execute(object parameter)
        {
            if (!CanExecute(parameter)) return;
            var module = ((XLItem)parameter).XLModule;
            module.ExcelApp.Visible = true;
            XLPositionHelper.SetFocus((int)module.HWndExcel);
        }
    }
}
