using System;
using System.Windows.Input;
using IXRIRIA.Service.Report.Model;
using IXRIRIA.Service.Report.Pool;

namespace IXRIRIA.Service.Report.Command
{
    /// <summary>
    /// Takes a pooled instance (the command parameter) out of the pool and closes it.
    /// </summary>
    public class RemovePoolItemCommand : ICommand
    {
        private readonly ReportServiceViewModel _vm;

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public RemovePoolItemCommand(ReportServiceViewModel vm)
        {
            _vm = vm;
        }

        public bool CanExecute(object parameter)
        {
            return parameter is XLItem;
        }

        public void Execute(object parameter)
        {
            var item = parameter as XLItem;
            if (item == null) return;
            _vm.Pool.Remove(item);
            item.Dispose();
        }
    }
}
