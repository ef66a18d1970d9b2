using System;
using System.Windows.Input;

namespace IXRIRIA.MATRIX.QueryEditor.Helper
{
    /// <summary>
    /// An ICommand that forwards Execute to a supplied action and CanExecute to a supplied
    /// predicate. It caches the last predicate result and raises CanExecuteChanged whenever that
    /// result changes.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private Action<object> OnCommand = null;
        private Func<object, bool> IsExcuteCommand = null;
        /// <summary>
        /// Cached last CanExecute result. It starts false and is only updated through the
        /// predicate, so without a predicate CanExecute always returns false.
        /// </summary>
        private bool IsExcute = false;

        public event EventHandler CanExecuteChanged = null;

        public DelegateCommand(Action<object> _OnCommand, Func<object, bool> _IsExcuteCommand)
        {
            this.OnCommand = _OnCommand;
            this.IsExcuteCommand = _IsExcuteCommand;
        }

        public bool CanExecute(object arg)
        {
            if (this.IsExcuteCommand != null)
            {
                bool returnfunc = IsExcuteCommand(arg);
                if (returnfunc != this.IsExcute)
                {
                    this.IsExcute = returnfunc;
                    if (CanExecuteChanged != null) CanExecuteChanged(this, new EventArgs());
                }
            }
            return this.IsExcute;
        }

        public void Execute(object arg)
        {
            // A null action makes Execute do nothing.
            if (this.OnCommand != null)
                this.OnCommand(arg);
        }
    }
}
