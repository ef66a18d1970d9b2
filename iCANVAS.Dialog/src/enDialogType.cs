/*
 * Dialog modes with fixed integer values: Open 0, Save 1, New 2.
 */
namespace iCANVAS.Dialog
{    
    public enum enDialogType
    {
        Open = 0,
        Save = 1,
        New = 2
    }
}
