using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>The result a UI control reports when it closes or changes its state.</summary>
    public class UIResultArgs : EventArgs
    {
        public bool Result { get; set; }
        public object Value { get; set; }
    }
}
