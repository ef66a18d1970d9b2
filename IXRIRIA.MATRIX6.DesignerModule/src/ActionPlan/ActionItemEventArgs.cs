/*
 * Carries the ActionItem involved in an action-plan event, stored when the args are built and
 * replaceable later through the property.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.ActionPlan
{
    #region using

    using System;
    using IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan;

    #endregion
    public class ActionItemEventArgs : EventArgs
    {
        public ActionItemEventArgs(ActionItem item)
        {
            ActionItem = item;
        }
        public ActionItem ActionItem { get; set; }
    }
}
