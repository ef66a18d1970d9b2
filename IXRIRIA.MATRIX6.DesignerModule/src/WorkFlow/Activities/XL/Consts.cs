/*
 * Defines the value source and show/hide modes; Toggle is 0, so a default enShowHide toggles the
 * rows.
 */
using System;

namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities.XL
{
    #region Common
    public enum enValueType
    {
        Range = 0,
        Activity = 1,
        Expression = 2
    }
    #endregion



    #region Range enum

    public enum enShowHide
    {
        Toggle = 0,
        Hide = 1,
        Show = 2
    }

    #endregion
}
