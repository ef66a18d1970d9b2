using System;

namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    /// <summary>How the batch save window was closed (OK or cancel), with an optional value.</summary>
    public class OnDialogResultEventArgs : EventArgs
    {
        public bool DialogResultOK { get; private set; }
        public object Value { get; private set; }

        public OnDialogResultEventArgs(bool dialogResultOK, object value)
        {
            DialogResultOK = dialogResultOK;
            Value = value;
        }
    }
}
