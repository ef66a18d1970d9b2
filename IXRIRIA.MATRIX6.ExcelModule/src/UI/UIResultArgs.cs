using System;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    /// <summary>
    /// What a hosted UI control reports to its container form: show or hide it.
    /// </summary>
    public class UIResultArgs : EventArgs
    {
        public UIResultArgs(bool isShow = false)
        {
            IsShow = isShow;
        }

        public bool IsShow { get; set; }
    }
}
