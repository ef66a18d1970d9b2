/*
 * Defines the popup result, dialog type and module mode enums; Faile is 0 and Success is 1, and
 * Run aliases Use (3).
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    public enum PopupWindowResult
    {
        Faile, Success,
        privacyViolation = 2,
    }

    public enum enDialogType
    {
        dlgOpen = 0,
        dlgSave = 1,
        dlMeta = 2,
        dlBrowser = 3,
    }

    public enum enModuleMode
    {
        New         = 0,
        Edit        = 1,
        Copy        = 2,
        Use         = 3,
        UseAllList  = 4,
        Run = Use,
    }
}
