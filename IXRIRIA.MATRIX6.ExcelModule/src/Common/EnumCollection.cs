/*
 * Enums shared across the Excel module for special-name kinds, backup setting state, common add-in
 * module choice and dialog ids.
 */
using System.Windows;

namespace IXRIRIA.MATRIX6.ExcelModule.Common
{
    public enum enSpecialName
    {
        None,
        Value,
        Delete,
        Condition
    }

    public enum enBackupSettng
    {
        /// <summary>
        /// backSetdisable is -1, so these values are signed and not flags.
        /// </summary>
        backNone = 0,
        backSetable = 1,
        backSetdisable = -1
    }

    public enum enCommonModule
    { 
        moduleCustom,
        moduleStyle,
        moduleDesigner
    }

    public enum enDialogs
    {
        enEASELSheetProperty = 1,
        enEASELOption = 2,
        enEASELLogin = 3,
        enOption = 4,
    }
}
