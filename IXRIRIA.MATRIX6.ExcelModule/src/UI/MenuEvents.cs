/*
 * Declares the contract for a UI control hosted in a Form, which reports closing and show-state
 * changes through UIResultArgs events, plus a dialog-type enum.
 */
using System;
using System.Windows.Controls;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.ExcelModule.UI
{
    public interface IUIControl
    {
        Form Container { get; set; }
        event System.EventHandler<UIResultArgs> OnClose;
        event System.EventHandler<UIResultArgs> OnShowState;
    }

    public enum enDialogType
    {        
        dlgOpen = 0,
        dlgSave = 1
    }
}
