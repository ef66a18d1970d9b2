using System;
using System.Runtime.InteropServices;

namespace MatrixScriptEditor
{
    /// <summary>
    /// The events the Editor control raises to its page (ComSourceInterfaces): a script function
    /// attached to one of these names is called with the event's arguments.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("45330469-1A2E-4340-B35D-0F585B1D25F9")]
    public interface IEditor_Events
    {
        [DispId(1)]
        void Saved();

        [DispId(2)]
        void OnHelpClick(object sender, EventArgs e);

        [DispId(3)]
        void OnReloadAPI(object sender, EventArgs e);

        [DispId(4)]
        void OnClassView(object sender, ClassViewEventArgs e);
    }
}
