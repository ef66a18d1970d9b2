/*
 * Declares a UI part hosted in a settable Form that raises OnClose and OnShowState with
 * UIResultArgs.
 */
using System;
using System.Windows.Forms;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    public interface IUIControl
    {
        Form Container
        {
            get; set;
        }
        event EventHandler<UIResultArgs> OnClose;
        event EventHandler<UIResultArgs> OnShowState;
    }
}
