/*
 * Adapts two delegates to WPF's ICommand. Execute passes its argument to the action. CanExecute
 * runs the predicate, caches the result and raises CanExecuteChanged only when the result differs
 * from the cached value; with no predicate it always returns false.
 */
using System;
using System.Windows.Input;

namespace IXRIRIA.MATRIX6.DesignerModule.Common
{
    public class DelegateCommand : ICommand
    {
        private Action<object> OnCommand = null;
        private Func<object, bool> IsExcuteCommand = null;
        private bool IsExcute = false;

        public event EventHandler CanExecuteChanged = null;

        public DelegateCommand(Action<object> _OnCommand, Func<object, bool> _IsExcuteCommand)
        {
            OnCommand = _OnCommand;
            IsExcuteCommand = _IsExcuteCommand;
        }

        public bool CanExecute(object arg)
        {
            if (IsExcuteCommand != null)
            {
                bool bt = IsExcuteCommand(arg);
                if (bt != IsExcute)
                {
                    // A listener that re-queries on the event gets the same value back, so the
                    // event doesn't fire again in a loop.
                    IsExcute = bt;
                    if (CanExecuteChanged != null)
                        CanExecuteChanged(this, new EventArgs());
                }
            }
            return IsExcute;
        }

        public void Execute(object arg)
        {
            if (OnCommand != null)
                OnCommand(arg);
        }
    }
}
