/*
 * Names the XAPI operations, from ProgressShow 0 through SendMail 7 by position, so inserting one
 * shifts every later value.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.WorkFlow.Activities
{
    #region XAPI
    public enum enXAPI
    {
        ProgressShow,
        ProgressHide,
        UpdateProgress,
        LoadCondition,
        ActiveConditionSheet,
        CRUD,
        CallMacro,
        SendMail,
        
    }

    #endregion
}
